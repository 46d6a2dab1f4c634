/*
 * Shows the check result per artist from a collection that the caller owns and passes to Init. The
 * list view binds to that same collection, so changes the caller makes to it appear in the list.
 * SelectedArtistItems yields the items marked DoComplain, and UpdateArtist refreshes the items of
 * one artist. The ShowArtist button raises DisplayArtistDetails with the artist of its row. Init
 * has to come before SelectedArtistItems or UpdateArtist are used, since _items is null until
 * then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CheckGemaStatements.Models;
using CheckGemaStatementsLib.Models;
using GalsaLin.Events;
using BelnoLin.Classes;

namespace CheckGemaStatements.Views
{
    /// <summary>
    /// Interaction logic for Result_Overview.xaml: the check result per artist
    /// </summary>
    public partial class Result_Overview : UserControl
    {
        private ObservableCollection<DisplayArtistOverviewItem> _items;
        private CheckerSourceData _checkerSourceData;

        public event EventHandler<EventArgs<Artist>> DisplayArtistDetails;

        public Result_Overview()
        {
            InitializeComponent();
        }

        public IEnumerable<DisplayArtistOverviewItem> SelectedArtistItems
        {
            // A deferred query, so each enumeration reflects the current DoComplain flags.
            get { return _items.Where(x => x.DoComplain); }
        }

        internal void Init(ObservableCollection<DisplayArtistOverviewItem> items, CheckerSourceData checkerSourceData)
        {
            _items = items;
            _checkerSourceData = checkerSourceData;
            ListView_Artists.ItemsSource = _items;
        }

        internal void UpdateArtist(Artist artist)
        {
            // Artist's own Equals decides which items match; every matching item is updated.
            foreach (var item in _items.Where(x => x.Artist.Equals(artist)))
                item.Update(false);
        }

        private void Button_ShowArtist_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is DisplayArtistOverviewItem item)
                DisplayArtistDetails?.Invoke(this, new EventArgs<Artist>(item.Artist));
        }
    }
}
