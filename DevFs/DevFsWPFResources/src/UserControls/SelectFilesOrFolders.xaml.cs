/*
 * Turns one button into a multi-select file or folder picker. A click shows the dialog that
 * SelectFolder chooses and copies the picked paths into a new ObservableCollection, which is sent
 * to Selected subscribers.
 */
using GalsaLin.Events;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevFsWPFResources.UserControls
{
    /// <summary>
    /// Lets the user pick files, or folders when SelectFolder is true, and raises Selected with the chosen paths.
    /// </summary>
    public partial class SelectFilesOrFolders : UserControl
    {
        private bool _selectFolder;

        public event EventHandler<EventArgs<ObservableCollection<string>>> Selected;

        public bool SelectFolder
        {
            get { return _selectFolder; }
            set
            {
                _selectFolder = value;
                // The label is updated only here, so until SelectFolder is first set the button
                // keeps whatever content InitializeComponent gave it.
                Button_Select.Content = value ? "Select folders" : "Select files";
            }
        }

        public SelectFilesOrFolders()
        {
            InitializeComponent();
        }

        private void Button_Select_Click(object sender, RoutedEventArgs e)
        {
            string[] paths;
            if (SelectFolder)
            {
                OpenFolderDialog dialog = new OpenFolderDialog { Multiselect = true };
                // ShowDialog returns bool?, so both false and null count as cancel and nothing is
                // raised.
                if (dialog.ShowDialog() != true)
                    return;
                paths = dialog.FolderNames;
            }
            else
            {
                OpenFileDialog dialog = new OpenFileDialog { Multiselect = true };
                if (dialog.ShowDialog() != true)
                    return;
                paths = dialog.FileNames;
            }

            // When there are no subscribers, no collection is built; each raise gets a fresh copy
            // of the dialog's array.
            if (Selected != null)
                Selected(this, new EventArgs<ObservableCollection<string>>(new ObservableCollection<string>(paths)));
        }
    }
}
