/*
 * Lets the user browse imported artists and see either the concerts or the setlists of the
 * selected one. The data dictionary groups items by type. Its artist set becomes the list source,
 * filtered by the search box, and its event set is scanned to build concert rows. Each selection
 * change or double click updates the header and rebuilds the detail view for the display type last
 * passed to SetDisplayType.
 */
using BelnoLin;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for DisplayArtistDetails.xaml
    /// </summary>
    internal partial class DisplayArtistDetails : UserControl
    {
        /// <summary>
        /// Items grouped by their type; only the Artist and LiveMusicEvent sets are read here.
        /// </summary>
        private Dictionary<Type, HashSet<ItemBase>> _data;
        /// <summary>
        /// Remembered so that clicks in the list rebuild the same kind of view.
        /// </summary>
        private EnumTypeOfDisplay _currentTypeOfDisplay;

        internal DisplayArtistDetails(Dictionary<Type, HashSet<ItemBase>> data, EnumTypeOfDisplay typeOfDisplay)
        {
            InitializeComponent();

            this._data = data;
            this.CreateArtistsList();
            // No artist is selected yet, so the first view is built for a null artist: an empty
            // concert list, or a setlist view given null.
            this.SetDisplayType(typeOfDisplay);
        }

        #region Event Handler

        internal void SetDisplayType(EnumTypeOfDisplay typeOfDisplay)
        {
            this._currentTypeOfDisplay = typeOfDisplay;
            // Any display type other than these two clears the detail area.
            switch (typeOfDisplay)
            {
                case EnumTypeOfDisplay.Concertlist:
                    this.ShowConcerts();
                    break;
                case EnumTypeOfDisplay.Setlist:
                    this.ShowSetlists();
                    break;
                default:
                    this.ContentControl_Display.Content = null;
                    break;
            }
        }

        private void TextBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(this.ListView_Artists.ItemsSource);
            // When the data had no artists, ItemsSource stays null and GetDefaultView returns
            // null, so there is nothing to refresh.
            cv?.Refresh();
        }

        private void ListView_Artists_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.DisplaySelectedArtistNameInHeader();
            this.SetDisplayType(this._currentTypeOfDisplay);           
        }

        private void ListView_Artists_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.DisplaySelectedArtistNameInHeader();
            this.SetDisplayType(this._currentTypeOfDisplay);
        }
        #endregion Event Handler

        #region UI

        private void DisplaySelectedArtistNameInHeader()
        {
            Artist selectedItem = ListView_Artists.SelectedItem as Artist;
            if (selectedItem != null)
                this.TextBlock_SelectedArtist.Text = selectedItem.Display;
            else
                this.TextBlock_SelectedArtist.Text = "[none]";
        }

        #endregion UI

        #region Create List

        private void CreateArtistsList()
        {
            // Without artists, the list keeps no source and no filter is attached.
            if (!this._data.ContainsKey(typeof(Artist)))
            {
                MessageBox.Show("No artists in your import data. Please check the format/data of your import.", "Nothing to display",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            this.ListView_Artists.ItemsSource = this._data[typeof(Artist)];
            CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(this.ListView_Artists.ItemsSource);
            // The filter runs again on each Refresh triggered by the search box.
            cv.Filter = this.ArtistsFilter;
        }

        private bool ArtistsFilter(object obj)
        {
            Artist artist = obj as Artist;
            if (artist != null)
            {
                // An empty search text matches at index 0, so a blank box shows every artist.
                // Otherwise any case-insensitive substring passes, e.g. "ohn" matches "John Doe".
                if (!(artist.Display.IndexOf(TextBox_Search.Text, StringComparison.OrdinalIgnoreCase) < 0)) return true;
            }
            return false;
        }
        #endregion Create List

        #region Display Data

        private void ShowConcerts()
        {
            Artist selectedArtist = ListView_Artists.SelectedItem as Artist;
            List<ConcertDisplayItem> concerts = this.GetConcertsOfArtist(selectedArtist);
            DisplayConcerts displayConcerts = new DisplayConcerts(concerts);
            ContentControl_Display.Content = displayConcerts;  // UserControl to Display
        }

        private void ShowSetlists()
        {
            Artist selectedArtist = ListView_Artists.SelectedItem as Artist;
            DisplaySetlists displaySetlist = new DisplaySetlists(selectedArtist);
            ContentControl_Display.Content = displaySetlist;           
        }
        #endregion Display Data

        /// <summary>
        /// Walks every performance of every event and adds one row for each performance found in
        /// the artist's own performances. A null artist or no events gives an empty list.
        /// </summary>
        private List<ConcertDisplayItem> GetConcertsOfArtist(Artist artist)
        {
            List<ConcertDisplayItem> result = new List<ConcertDisplayItem>();

            if (artist == null) return result;

            if(this._data.ContainsKey(typeof(LiveMusicEvent)))
            {
                foreach(LiveMusicEvent lme in this._data[typeof(LiveMusicEvent)])
                {
                    foreach(LivePerformance lp in lme.Performances)
                    {
                        if(artist.Performances.Contains(lp))
                        {
                            var item = new ConcertDisplayItem();
                            item.DayOfShow = lme.Begin.OriginalValue;
                            item.Name = lme.Display;
                            item.StartTime = lp.StartTime;
                            item.Venue = this.GetAddressDisplay(lme.Venue.NameDisplay, lme.Venue.Address);
                            item.Organiser = lme.Organiser != null ? this.GetAddressDisplay(lme.Organiser.Display, lme.Organiser.Address) : "";
                            // Takes the setlist of the artist's first performance in this event,
                            // so two performances at one event both show that setlist.
                            item.SetlistName = this.GetSetlistName(lme, artist);
                            item.ArtistName = artist.Display;
                            item.BandLeader = lp.BandLeader != null ? lp.BandLeader.Display : "[unknown]";
                            item.EventType = lme.EventType;
                            result.Add(item);
                        }
                    }
                }
            }

            return result;
        }

        private string GetSetlistName(LiveMusicEvent lme, Artist artist)
        {
            foreach(LivePerformance lp in lme.Performances)
                if (artist.Performances.Contains(lp)) return lp.Setlist.Display;
            // Reached only when no performance of the event belongs to the artist.
            return $"Liveperformance for Artist [{artist.Display}] at Event [{lme.Display}] not found.";
        }

        private string GetAddressDisplay(string name, Address address)
        {
            // Example: name "Hall", country "DE", postal code "12345", city "Town", street "Main
            // 1" gives "Hall | DE", a line break, then "12345 Town | Main 1". Blank parts and
            // their separators are left out.
            string result = $"{name}{(!string.IsNullOrWhiteSpace(address.Country) ? " | " + address.Country: "")}{Environment.NewLine}";
            if (!string.IsNullOrWhiteSpace(address.Postalcode)) result += $"{address.Postalcode} ";
            if (!string.IsNullOrWhiteSpace(address.City)) result += $"{address.City} | ";
            if (!string.IsNullOrWhiteSpace(address.Street)) result += $"{address.Street}";
            return result;
        }
    }
}
