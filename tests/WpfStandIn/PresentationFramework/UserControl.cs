// A test-only stand-in for WPF's PresentationFramework: it lets the tests load classes whose interface
// names a WPF type (IConcertlistImporter.ConfigurationControl) where WPF cannot run. It is never shipped with the program.
namespace System.Windows.Controls
{
    /// <summary>
    /// Left empty: loading the importers needs only this type to exist.
    /// </summary>
    public class UserControl { }
}
