/*
 * A removable filter chip: releasing the left mouse button on its remove border raises Remove,
 * with this control as sender, for the owning view to handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GemaStatementParser.Views
{
    public partial class FilterDisplayItem : UserControl
    {
        public event EventHandler Remove;

        public FilterDisplayItem()
        {
            InitializeComponent();
        }

        private void Border_Remove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Remove?.Invoke(this, e);
        }
    }
}
