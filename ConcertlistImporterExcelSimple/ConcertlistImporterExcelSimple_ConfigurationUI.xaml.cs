/*
 * Hosts the editor for the Excel importer's settings. Init stores the importer and calls
 * ResetConfiguration, which loads the importer's column-assignment and import-restriction settings
 * into the two child editors. SaveConfiguration reads both settings back, asks the user to confirm
 * if anything was logged, then writes them onto the importer's Configuration and saves it to disk.
 * Init must run first, because the other methods use _importer.
 */
using ConcertlistImporterDefaultGUI.Model;
using GalsaLin.Logging;
using System.Windows;

namespace ConcertlistImporterExcelSimple
{
    public partial class ConcertlistImporterExcelSimple_ConfigurationUI : System.Windows.Controls.UserControl
    {
        private ConcertlistImporterExcelSimple_Importer _importer = null;

        public ConcertlistImporterExcelSimple_ConfigurationUI()
        {
            InitializeComponent();
        }

        internal void Init(ConcertlistImporterExcelSimple_Importer importer)
        {
            _importer = importer;
            ResetConfiguration();
        }


        internal bool SaveConfiguration(Log log)
        {

            var exas = ExcelColumnAssigment_Object.GetConfiguration(log);
            var impres = ImportRestrictions_Object.GetConfiguration(log);
 
            log.ShowLogWindow(false);
            // Any log entry from either editor counts as an issue. No is the default answer, and
            // it returns false without changing the stored configuration.
            if (log.Count > 0)
                if (MessageBox.Show("There are issues with the configuration you set up. Save it anyway?", "Save invalid configuration?", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.No)
                    return false;

            _importer.Configuration.ExcelColumnAssignmentConfiguration = exas;
            _importer.Configuration.ImportRestrictionConfiguration = impres;
            

            return _importer.Configuration.SaveConfiguration(log);
        }

        /// <summary>
        /// Opening one expander collapses its sibling expanders, so only one section is open at a
        /// time.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Expander ex = sender as System.Windows.Controls.Expander;
            if (ex != null)
                foreach (System.Windows.Controls.Expander expander in GalsaLin.WPF.WpfHelper.FindSiblings<System.Windows.Controls.Expander>(ex, false))
                    expander.IsExpanded = false;
        }

        internal void ResetConfiguration()
        {
            Log log = new Log();

            ExcelColumnAssigment_Object.Init(_importer.Configuration.ExcelColumnAssignmentConfiguration,log);
            ImportRestrictions_Object.Init(_importer.Configuration.ImportRestrictionConfiguration,log);

            log.ShowLogWindow(false);
        }
    }
}
