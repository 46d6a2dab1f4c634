/*
 * Shows an ImportRestrictionConfiguration in a checkbox, two radio buttons and two date pickers,
 * and reads the controls back into a new configuration. Init and GetConfiguration use a null From
 * as the sign for importing everything, so a configuration with no dates survives a round trip.
 */
using ConcertlistImporterDefaultGUI.Model;
using GalsaLin.Logging;
using System.Windows;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI.Views.ConfigSnippets
{
    /// <summary>
    /// Interaction logic for ImportRestrictions.xaml
    /// </summary>
    public partial class ImportRestrictions : UserControl
    {
        public ImportRestrictions()
        {
            InitializeComponent();
        }

        public void Init(ImportRestrictionConfiguration importRestrictionConfiguration, Log log)
        {
            this.CheckBox_IgnoreCleared.IsChecked = importRestrictionConfiguration.IgnoreCleared;

            // Only From decides the mode; a set From with a null Till still selects the date range
            // and leaves the Till picker empty.
            if (!importRestrictionConfiguration.From.HasValue)
            {
                this.RadioButton_ImportAll.IsChecked = true;
                // Clearing both pickers keeps old dates from showing in import-all mode.
                this.DatePicker_From.SelectedDate = null;
                this.DatePicker_Till.SelectedDate = null;
            }
            else
            {
                this.RadioButton_DateRange.IsChecked = true;

                this.DatePicker_From.SelectedDate = importRestrictionConfiguration.From;
                this.DatePicker_Till.SelectedDate = importRestrictionConfiguration.Till;
            }
        }

        public ImportRestrictionConfiguration GetConfiguration(Log log)
        {
            ImportRestrictionConfiguration toReturn = new ImportRestrictionConfiguration();

            toReturn.IgnoreCleared = this.CheckBox_IgnoreCleared.IsChecked.Value;

            // Import-all drops any dates still in the pickers, so both bounds come back null.
            if (this.RadioButton_ImportAll.IsChecked == true)
            {
                toReturn.Till = null;
                toReturn.From = null;
            }
            else
            {
                // Either picker may be empty, so From or Till can be null here.
                toReturn.From = this.DatePicker_From.SelectedDate;
                toReturn.Till = this.DatePicker_Till.SelectedDate;
            }

            return toReturn;
        }

        private void RadioButton_ImportAll_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events raised before the control is loaded, such as from Init called before
            // display, leave the pickers' enabled state unchanged.
            if (this.IsLoaded)
            {
                this.DatePicker_From.IsEnabled = false;
                this.DatePicker_Till.IsEnabled = false;
            }
        }

        private void RadioButton_DateRange_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                this.DatePicker_From.IsEnabled = true;
                this.DatePicker_Till.IsEnabled = true;
            }
        }
    }
}
