namespace ConcertlistImporterExcelSimple
{
    /// <summary>
    /// This is the Help UI for the Concertlist Importer Excel Simple
    /// </summary>
    public partial class ConcertlistImporterExcelSimple_HelpUI : System.Windows.Controls.UserControl
    {
        public ConcertlistImporterExcelSimple_HelpUI()
        {
            // Loads the XAML-defined layout into this control.
            InitializeComponent();
        }
    }
}
