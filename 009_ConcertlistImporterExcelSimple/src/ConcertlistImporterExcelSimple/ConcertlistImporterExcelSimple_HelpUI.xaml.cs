namespace ConcertlistImporterExcelSimple
{
    /// <summary>
    /// This is the Help UI for the Concertlist Importer Excel Simple
    /// </summary>
    public partial class ConcerlistImporterExcelSimple_HelpUI : System.Windows.Controls.UserControl
    {
        public ConcerlistImporterExcelSimple_HelpUI()
        {
            InitializeComponent();
        }
    }
}
