// A test-only stand-in for WPF's System.Xaml, beside the one for PresentationFramework: the XAML-generated
// configuration controls the importers hold implement this interface. It is never shipped with the program.
namespace System.Windows.Markup
{
    /// <summary>
    /// Members match what the generated controls implement, so those classes still load here.
    /// </summary>
    public interface IComponentConnector
    {
        void Connect(int connectionId, object target);
        void InitializeComponent();
    }
}
