/*
 * Wraps a configuration control with save and cancel buttons, raising both clicks as events with
 * the envelope as sender so the host can reach it and detach the hosted control.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationEnvelope.xaml
    /// </summary>
    public partial class ConfigurationEnvelope : UserControl
    {
        public event EventHandler ButtonSaveClicked;
        public event EventHandler ButtonCancelClicked;


        public ConfigurationEnvelope()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passing null empties the host and releases the control so it can be placed elsewhere.
        /// </summary>
        public void SetConfigurationControl(UserControl configurationControl)
        {
            ContentControl_ConfigurationControl.Content = configurationControl;
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            ButtonSaveClicked?.Invoke(this, new EventArgs());
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCancelClicked?.Invoke(this, new EventArgs());
        }
    }
}
