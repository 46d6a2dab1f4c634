using System;
using System.Windows;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI.General
{
    /// <summary>
    /// Interaction logic for DisplayContainer.xaml
    /// </summary>
    public partial class DisplayContainer : System.Windows.Controls.UserControl
    {
        public DisplayContainer()
        {
            InitializeComponent();

            // Binding to itself lets the XAML bind Title directly and overrides any DataContext
            // inherited from a parent.
            this.DataContext = this;
        }

        #region Dependency Properties

        /// <summary>
        /// Title String
        /// </summary>
        public string Title
        {
            // Keep these accessors plain, since WPF bindings bypass them and go straight to the
            // dependency property.
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Registers a dependency property as backing store for the Title property
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DisplayContainer));

        #endregion
    }
}
