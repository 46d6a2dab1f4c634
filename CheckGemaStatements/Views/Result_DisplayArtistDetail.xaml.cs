/*
 * Shows the check results for one artist in a WPF list and filters them by status with four
 * checkboxes, whose states are read from and written back to a shared configuration object. Init
 * must run first: it sets the configuration, fills the list and attaches the filter. The control
 * changes no results itself. Match, exclude, include and back actions are raised as events for the
 * host to handle.
 */
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin.Events;
using GalsaLin.Extensions;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace CheckGemaStatements.Views
{
    /// <summary>
    /// Interaction logic for Result_DisplayArtistDetail.xaml
    /// </summary>
    public partial class Result_DisplayArtistDetail : UserControl
    {
        /// <summary>
        /// Null until Init runs; after that, each filter checkbox change is written into this
        /// object, so the caller's configuration keeps the user's filter choices.
        /// </summary>
        private Configuration _configuration;

        public Result_DisplayArtistDetail()
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Carries the row's result item when its match button is clicked.
        /// </summary>
        public event EventHandler<EventArgs<CheckGemaNaResultItem>> MatchConcert;

        public event EventHandler Back2Overview;
        /// <summary>
        /// Exclude and include both carry a key built from the row's reported event, performance
        /// and artist, so one row gives the same key to both events.
        /// </summary>
        public event EventHandler<EventArgs<ConcertMappingKey>> ExcludeConcert;
        public event EventHandler<EventArgs<ConcertMappingKey>> IncludeConcert;

        #endregion Events

        #region Functions

        /// <summary>
        /// The checkbox states are restored before the final Refresh so that the first view already
        /// applies them.
        /// </summary>
        internal void Init(Artist artist, Configuration configuration)
        {
            _configuration = configuration;

            var items = new List<CheckGemaNaResultItem>();
            // Items are selected with the artist's Equals, so an artist with no results gives an
            // empty list and no rows.
            foreach (var checkResult in Controller.Instance.CheckResults)
                if (checkResult.ReportedArtist.Equals(artist))
                    items.Add(checkResult);

            ListView_CheckResults.ItemsSource = items;
            var view = CollectionViewSource.GetDefaultView(ListView_CheckResults.ItemsSource);
            // Hides rows through the default view without changing the items list itself.
            view.Filter = Filter;

            TextBlock_ArtistName.Text = artist.NameDisplay;
            CheckBox_Filter_Ok.IsChecked = configuration.ArtistFilterOk;
            CheckBox_Filter_MatchRequired.IsChecked = configuration.ArtistFilterMatchRequired;
            CheckBox_Filter_ReadyToComplain.IsChecked = configuration.ArtistFilterReady2Complain;
            CheckBox_Filter_ComplainCreated.IsChecked = configuration.ArtistFilterComplainCreated;

            view.Refresh();
        }

        /// <summary>
        /// Groups the statuses under four checkboxes. For example, a NoFittingMatch item is shown
        /// only while the ready-to-complain box is checked. Objects that are not result items, and
        /// statuses not listed here, are always hidden. Comparing with true treats an unset
        /// checkbox state as unchecked.
        /// </summary>
        private bool Filter(object obj)
        {
            if (obj is CheckGemaNaResultItem resultItem)
            {
                switch (resultItem.ReportedLivePerformanceStatus)
                {
                    case ReportedLivePerformanceStatus.DontReport:
                    case ReportedLivePerformanceStatus.Ok:
                    case ReportedLivePerformanceStatus.AlreadyCleared:
                        if (CheckBox_Filter_Ok.IsChecked == true)
                            return true;
                        break;

                    case ReportedLivePerformanceStatus.MatchRequired:
                        if (CheckBox_Filter_MatchRequired.IsChecked == true)
                            return true;
                        break;

                    case ReportedLivePerformanceStatus.NoFittingMatch:
                    case ReportedLivePerformanceStatus.ReadyToComplain:
                        if (CheckBox_Filter_ReadyToComplain.IsChecked == true)
                            return true;
                        break;

                    case ReportedLivePerformanceStatus.ComplainCreated:
                        if (CheckBox_Filter_ComplainCreated.IsChecked == true)
                            return true;
                        break;
                }
            }

            return false;
        }

        #endregion Functions

        #region PrivateFunctions

        private void Button_Match_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // The button's DataContext is the list row it sits in, so this finds the clicked
                // row's item.
                if (button.DataContext is CheckGemaNaResultItem checkGemaNaResultItem)
                    MatchConcert?.Invoke(this, new EventArgs<CheckGemaNaResultItem>(checkGemaNaResultItem));
            }

        }

        private void CheckBox_Filter_Changed(object sender, System.Windows.RoutedEventArgs e)
        {
            // Checkboxes can change before the control is loaded, for instance while Init restores
            // their states. Skipping those changes avoids a refresh and avoids writing to the
            // configuration before it is set.
            if (IsLoaded)
            {
                var view = CollectionViewSource.GetDefaultView(ListView_CheckResults.ItemsSource);
                view?.Refresh();

                var checkbox = sender as CheckBox;
                // Matches the sender against each filter checkbox to choose which configuration
                // flag to update.
                if (checkbox == CheckBox_Filter_Ok)
                    _configuration.ArtistFilterOk = checkbox.IsChecked.Value;
                else if (checkbox == CheckBox_Filter_MatchRequired)
                    _configuration.ArtistFilterMatchRequired = checkbox.IsChecked.Value;
                else if (checkbox == CheckBox_Filter_ReadyToComplain)
                    _configuration.ArtistFilterReady2Complain = checkbox.IsChecked.Value;
                else if (checkbox == CheckBox_Filter_ComplainCreated)
                    _configuration.ArtistFilterComplainCreated = checkbox.IsChecked.Value;
            }
        }

        private void CheckBoxExclude_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                // Checking a row's exclude box asks the host to exclude that concert.
                if (checkBox.DataContext is CheckGemaNaResultItem checkGemaNaResultItem)
                    ExcludeConcert?.Invoke(this, new EventArgs<ConcertMappingKey>(ConcertMappingKey.Create(checkGemaNaResultItem.ReportedEvent, checkGemaNaResultItem.ReportedPerformance, checkGemaNaResultItem.ReportedArtist)));
            }
        }

        private void Button_Back_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Back2Overview?.Invoke(this, EventArgs.Empty);
        }

        private void CheckBoxExclude_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                // Unchecking sends the same key as excluding, so the host can undo the exclusion.
                if (checkBox.DataContext is CheckGemaNaResultItem checkGemaNaResultItem)
                    IncludeConcert?.Invoke(this, new EventArgs<ConcertMappingKey>(ConcertMappingKey.Create(checkGemaNaResultItem.ReportedEvent, checkGemaNaResultItem.ReportedPerformance, checkGemaNaResultItem.ReportedArtist)));
            }
        }

        #endregion PrivateFunctions
    }
}
