/*
 * Shows the outcome of an import. Init sums counts from the importer's Data and ParserLog, then a
 * tab strip swaps views into one content area. The log view and the artist details view are built
 * once per Init and reused. The inconsistency view is rebuilt on each click. Init must run before
 * any tab is clicked, because the handlers use fields that it sets.
 */
using ConcertlistImporterDefaultGUI.Views.ConfigSnippets;
using GalsaLin.Logging;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for Step2_DisplayResults.xaml
    /// </summary>
    internal partial class Step2_DisplayResults : UserControl
    {
        private IConcertlistImporter _importer;
        /// <summary>
        /// Shared by the concerts and setlists tabs, which only switch its display type before
        /// showing it.
        /// </summary>
        private DisplayArtistDetails _displayArtistDetails;
        private GalsaLin.Logging.LogView _logView;
        public event EventHandler RedoImport;

        internal Step2_DisplayResults()
        {
            InitializeComponent();
        }

        internal void Init(IConcertlistImporter importer)
        {
            _importer = importer;
            // Created with no display type; a tab click sets one before the view is shown.
            _displayArtistDetails = new DisplayArtistDetails(importer.Data, EnumTypeOfDisplay.none);
            int numArtists = 0;
            // Artists are the number of entries stored under the Artist key; if the key is absent
            // the count stays 0.
            if(importer.Data.ContainsKey(typeof(BelnoLin.Classes.Artist)))
                numArtists = importer.Data[typeof(BelnoLin.Classes.Artist)].Count;
            int numMusicEvents = 0;
            // Concerts count performances, not events: two events with 3 and 2 performances give 5
            // concerts.
            if (importer.Data.ContainsKey(typeof(BelnoLin.Classes.LiveMusicEvent)))
                foreach (BelnoLin.Classes.LiveMusicEvent music in importer.Data[typeof(BelnoLin.Classes.LiveMusicEvent)])
                    numMusicEvents += (music.Performances.Count);
            TextBlock_ImportResult.Text = numArtists.ToString() + " Imported Artists, " + numMusicEvents.ToString() + " Imported Concerts";
            TextBlock_ErrorsCount.Text = importer.ParserLog.CountByType(GalsaLin.Logging.EnumLogLevel.Errors).ToString();
            TextBlock_WarningCount.Text = importer.ParserLog.CountByType(EnumLogLevel.Warnings).ToString();
            // The log tab is marked selected here so that the strip matches the log view placed in
            // the content area below.
            SelectTab(Button_ShowLog);
            _logView = new LogView();
            _logView.Init(importer.ParserLog);
            ContentControl_Main.Content = _logView;
        }

        private void Button_ShowLog_Click(object sender, RoutedEventArgs e)
        {
            SelectTab(sender as Button);
            ContentControl_Main.Content = _logView;
        }

        private void Button_ShowConcerts_Click(object sender, RoutedEventArgs e)
        {
            SelectTab(sender as Button);
            _displayArtistDetails.SetDisplayType(EnumTypeOfDisplay.Concertlist);
            ContentControl_Main.Content = _displayArtistDetails;
        }

        private void Button_ShowSetlists_Click(object sender, RoutedEventArgs e)
        {
            SelectTab(sender as Button);
            _displayArtistDetails.SetDisplayType(EnumTypeOfDisplay.Setlist);
            ContentControl_Main.Content = _displayArtistDetails;
        }

        private void Button_ShowWorks_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Button_ShowInconsistencies_Click(object sender, RoutedEventArgs e)
        {
            SelectTab(sender as Button);
            // Building a new view on every click means it reflects AddressInconsistencyCheck as it
            // is at that moment.
            ContentControl_Main.Content = new DisplayInconsistencies(_importer.AddressInconsistencyCheck);
        }

        private void SelectTab(Button selectedButton)
        {
            // Children that are not buttons are skipped. The selected button gets a white
            // background and no bottom border, so it looks joined to the content, while the others
            // get a light grey (238) background and a full border.
            foreach(UIElement child in WrapPanel_SelectStrip.Children)
            {
                Button button = child as Button;
                if (button == null)
                    continue;
                if (selectedButton == button)
                {
                    button.BorderThickness = new Thickness(0, 1, 1, 0);
                    button.Background = new SolidColorBrush(Colors.White);
                }
                else
                {
                    button.BorderThickness = new Thickness(0, 1, 1, 1);
                    button.Background = new SolidColorBrush(Color.FromRgb(238, 238, 238));
                }
            }
        }

        private void Button_Redo_Click(object sender, RoutedEventArgs e)
        {
            // Same subscriber check as the other events; the host decides what redoing the import
            // means.
            if (RedoImport != null)
                RedoImport(this, new EventArgs());
        }
    }
}
