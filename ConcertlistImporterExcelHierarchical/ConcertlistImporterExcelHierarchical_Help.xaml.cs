/*
 * A WPF user control that only loads its XAML-defined help content and has no logic of its own.
 */
using System.Windows.Controls;

namespace ConcertlistImporterExcelHierarchical
{
    /// <summary>
    /// Interaction logic for ConcertlistImporterExcelHierarchical_Help.xaml
    /// </summary>
    internal partial class ConcertlistImporterExcelHierarchical_Help : UserControl
    {
        internal ConcertlistImporterExcelHierarchical_Help()
        {
            InitializeComponent();
        }
    }
}
