/*
 * Code-behind for the InfoIcon user control; it only loads the control's XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace GemaStatementParser.Helper
{
  /// <summary>
  /// Interaktionslogik für InfoIcon.xaml
  /// </summary>
  public partial class InfoIcon : UserControl
  {
    public InfoIcon()
    {
      InitializeComponent();
    }
  }
}
