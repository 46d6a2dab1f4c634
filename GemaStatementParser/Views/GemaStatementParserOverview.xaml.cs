/*
 * Lists the loaded statement files as one GemaStatementParserItemView each and forwards their
 * remove requests and the parse button as events. Loading files goes through
 * Controller.Instance.AddGemaStatementFiles, and Init rebuilds the list from the given parser
 * items. UpdateStatus asks every item view to refresh its status line.
 */
using GalsaLin.Events;
using GemaStatementParser.General;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;

namespace GemaStatementParser.Views
{
    /// <summary>
    /// Interaktionslogik für GemaStatementParserOverview.xaml
    /// </summary>
    public partial class GemaStatementParserOverview : System.Windows.Controls.UserControl
    {
        #region constructor(s)
        public GemaStatementParserOverview()
        {
            InitializeComponent();
        }
        #endregion

        #region event(s)
        public event EventHandler Parse;
        public event EventHandler<EventArgs<SocietyStatementParserItem>> RemoveItem;
        #endregion

        #region methode(s)
        /// <summary>
        /// Clears the list first, so calling Init again replaces the views instead of adding to
        /// them.
        /// </summary>
        public void Init(IEnumerable<SocietyStatementParserItem> parserItems)
        {
            StackPanel_ParserItems.Children.Clear();
            foreach (var parserItem in parserItems)
            {
                var view = new GemaStatementParserItemView();
                // The handler is attached before Init, so every view forwards its remove requests.
                view.Remove += RemoveItemHandler;
                view.Init(parserItem);
                StackPanel_ParserItems.Children.Add(view);
            }
        }

        private void RemoveItemHandler(object sender, EventArgs<SocietyStatementParserItem> e)
        {
            // The owner is told about the removal before the view leaves the panel.
            RemoveItem.Invoke(this, e);

            if (sender is GemaStatementParserItemView view)
            {
                StackPanel_ParserItems.Children.Remove(view);
                // The parse button is disabled once the last file has been removed.
                if (StackPanel_ParserItems.Children.Count == 0)
                    Button_Parse.IsEnabled = false;
            }
        }

        private void Button_Parse_Click(object sender, RoutedEventArgs e)
        {
            Parse?.Invoke(this, new EventArgs());
        }

        private void Button_LoadFiles_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select GEMA-Statement files";
            // The filter offers CSV files first and all files as a second choice; several files
            // can be selected at once.
            openFileDialog.Filter = "csv-files (*.csv)|*.csv|all files (*.*)|*.*";
            openFileDialog.Multiselect = true;

            if (openFileDialog.ShowDialog() == true)
            {
                // The selected paths are passed to the controller, and parsing is enabled as soon
                // as any file is chosen.
                Controller.Instance.AddGemaStatementFiles(openFileDialog.FileNames);
                Button_Parse.IsEnabled = true;
            }
        }

        internal void UpdateStatus()
        {
            // Each child is cast to GemaStatementParserItemView, which holds because Init adds
            // only such views to the panel.
            foreach (GemaStatementParserItemView view in StackPanel_ParserItems.Children)
                view.UpdateStatus();
        }
        #endregion
    }
}
