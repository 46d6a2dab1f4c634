/*
 * Start screen of the import. It turns its button clicks and a file or folder selection into
 * events raised to its host, and does no parsing itself. StartParsing carries the chosen paths
 * typed as IEnumerable<string>.
 */
using GalsaLin.Events;
using GalsaLin.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for Step1_StartImport.xaml
    /// </summary>
    internal partial class Step1_StartImport : UserControl
    {
        private IConcertlistImporter _importer;
        internal event EventHandler ConfigureImport;
        internal event EventHandler ViewHelp;
        internal event EventHandler<EventArgs<IEnumerable<string>>> StartParsing;
        internal Log ParserLog { get; private set; }

        internal Step1_StartImport(IConcertlistImporter importer)
        {
            InitializeComponent();
            _importer = importer;
        }

        private void Button_Configure_Click(object sender, RoutedEventArgs e)
        {
            // Each raise first checks for subscribers, because invoking an event with none
            // attached would throw NullReferenceException.
            if (ConfigureImport != null)
                ConfigureImport(this, new EventArgs());
        }

        private void Button_ViewHelp_Click(object sender, RoutedEventArgs e)
        {
            if (ViewHelp != null)
                ViewHelp(this, new EventArgs());
        }

        /// <summary>
        /// Choosing files or folders in the picker is itself what raises StartParsing; no other
        /// handler here starts parsing.
        /// </summary>
        private void SelectFilesOrFolders_SelectedHandler(object sender, GalsaLin.Events.EventArgs<ObservableCollection<string>> e)
        {
            if (StartParsing != null)
                StartParsing(this, new EventArgs<IEnumerable<string>>(e.theArgument));
        }
    }
}
