/*
 * A WPF user control for editing the importer's configuration through two child editors: one for
 * Excel column assignment and one for import restrictions. Init must run first. It stores the
 * importer and loads the importer's current settings into both editors. SaveConfiguration reads
 * both editors into one log and shows that log. If any issue was logged, it asks for confirmation
 * before writing the values back into the importer's Configuration and saving them. Expanding one
 * expander collapses the expanders found as its siblings.
 */
using ConcertlistImporterDefaultGUI.Views.ConfigSnippets;
using GalsaLin.Logging;
using GalsaLin.WPF;
using System.Windows.Controls;

namespace ConcertlistImporterExcelHierarchical
{
    /// <summary>
    /// Interaction logic for ConcertlistImporterExcelHierarchical_Configuration.xaml
    /// </summary>
    internal partial class ConcertlistImporterExcelHierarchical_Configuration : UserControl
    {
        /// <summary>
        /// Set only by Init; every other method dereferences it, so Init must run before
        /// ResetConfiguration or SaveConfiguration.
        /// </summary>
        private ConcertlistImporterExcelHierarchical_Importer _importer;

        internal ConcertlistImporterExcelHierarchical_Configuration()
        {
            InitializeComponent();
        }

        internal void Init(ConcertlistImporterExcelHierarchical_Importer importer)
        {
            _importer = importer;
            ResetConfiguration();
        }
        internal bool SaveConfiguration(Log log)
        {
            // Both editors are read before anything is assigned, and they report into the same
            // log, so the count check covers problems from both.
            var eccCfg = ExcelColumnAssigment_Object.GetConfiguration(log);
            var ircCfg = ImportRestrictions_Object.GetConfiguration(log);

            log.ShowLogWindow(false);

            // Any log entry counts as an issue. Answering No, which is also the default button,
            // returns false and leaves the importer's configuration untouched.
            if (log.Count > 0)
                if (System.Windows.MessageBox.Show(
                        @"There are issues with the configuration you set up. Save it anyway?",
                        @"Save invalid configuration?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.No)
                    return false;

            // Reached either with a clean log or after the user chose to save despite the issues.
            _importer.Configuration.ExcelColumnAssignmentConfiguration = eccCfg;
            _importer.Configuration.ImportRestrictionConfiguration = ircCfg;

            return _importer.Configuration.SaveConfiguration(log);
        }

        private void Expander_Expanded(object sender, System.Windows.RoutedEventArgs e)
        {
            Expander me = sender as Expander;
            if (me != null) {
                // Collapses each Expander that WpfHelper.FindSiblings returns for the one just
                // expanded.
                foreach (Expander expander in WpfHelper.FindSiblings<Expander>(me, false)) {
                    expander.IsExpanded = false;
                }
            }
        }




        internal void ResetConfiguration()
        {
            // A fresh log collects problems from loading both editors, and it is shown only after
            // both are initialised.
            Log log = new Log();
            ExcelColumnAssigment_Object.Init(_importer.Configuration.ExcelColumnAssignmentConfiguration, log);
            ImportRestrictions_Object.Init(_importer.Configuration.ImportRestrictionConfiguration, log);

            log.ShowLogWindow(false);
        }
    }
}
