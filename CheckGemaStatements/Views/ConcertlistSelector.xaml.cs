/*
 * Lists the concert-list importer plug-ins that the controller loads, sorted by name, and raises
 * ImporterSelected with the importer of the row whose Select button was clicked. Init has to be
 * called to fill the list, and loading problems go into the given log.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalsaLin.Events;
using GalsaLin.Logging;
using MBDM_PluginContract;

namespace CheckGemaStatements.Views
{
    /// <summary>
    /// Interaction logic for ConcertlistSelector.xaml: lists the concert-list importer plug-ins found
    /// </summary>
    public partial class ConcertlistSelector : UserControl
    {
        public event EventHandler<EventArgs<IMBDM_Import>> ImporterSelected;

        public ConcertlistSelector()
        {
            InitializeComponent();
        }

        public void Init(Log log)
        {
            ListView_Importers.ItemsSource = Controller.Instance.LoadConcertlistImporterPlugins(log).OrderBy(x => x.Name).ToList();
        }

        private void Button_Select_Click(object sender, RoutedEventArgs e)
        {
            // Each row's button inherits its importer as DataContext from the ItemsSource; a click
            // from anything else raises nothing.
            if (sender is Button button && button.DataContext is IMBDM_Import importer)
                ImporterSelected?.Invoke(this, new EventArgs<IMBDM_Import>(importer));
        }
    }
}
