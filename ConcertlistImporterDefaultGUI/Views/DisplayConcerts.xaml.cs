/*
 * Shows a list of concerts. The control takes ready-made ConcertDisplayItem rows from its caller
 * and hands them to its list view, with every field already turned into a string.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for DisplayConcerts.xaml
    /// </summary>
    internal partial class DisplayConcerts : UserControl
    {
        internal DisplayConcerts(List<ConcertDisplayItem> data)
        {
            InitializeComponent();
            // The caller's list is assigned directly and is not copied. Items added to it later do
            // not appear on their own, because List<T> raises no change notifications.
            ListView_Concerts.ItemsSource = data;
        }
    }
    internal class ConcertDisplayItem
    {
        public string DayOfShow { get; set; }

        public string Name { get; set; }

        public string StartTime { get; set; }

        public string Venue { get; set; }

        public string Organiser { get; set; }

        public string SetlistName { get; set; }

        public string ArtistName { get; set; }

        public string BandLeader { get; set; }

        public string EventType { get; set; }
    }
}
