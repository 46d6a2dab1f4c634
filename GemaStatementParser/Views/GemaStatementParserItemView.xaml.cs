/*
 * Shows one statement file in the parser list, with its file name, full path as a tooltip, a
 * parser choice box and a status line. The status text is derived from the state of the
 * SocietyStatementParserItem, and UpdateStatus re-reads it. The remove button hands the item back
 * to the owner through the Remove event.
 */
using GalsaLin.Events;
using GemaStatementParser.General;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GemaStatementParser.Views
{
    /// <summary>
    /// Interaktionslogik für GemaStatementParserItemView.xaml
    /// </summary>
    public partial class GemaStatementParserItemView : UserControl
    {
        #region propertie(s)
        /// <summary>
        /// Item shown by this view; it is set by Init and read again by the status and remove code.
        /// </summary>
        SocietyStatementParserItem _parserItem;
        #endregion

        #region constructor(s)
        public GemaStatementParserItemView()
        {
            InitializeComponent();
        }
        #endregion

        #region event(s)
        public event EventHandler<EventArgs<SocietyStatementParserItem>> Remove;
        #endregion

        #region methode(s)
        /// <summary>
        /// Must be called before UpdateStatus or the remove button, which both read _parserItem.
        /// </summary>
        public void Init(SocietyStatementParserItem parserItem)
        {
            _parserItem = parserItem;
            TextBlock_FileName.Text = System.IO.Path.GetFileName(parserItem.FullFilename);
            TextBlock_ToolTip.Text = parserItem.FullFilename;
            ComboBox_Parser.ItemsSource = parserItem.PossibleParser;
            // An index of -1 leaves the combo box with no selection, which matches the "chose
            // Parser" status.
            ComboBox_Parser.SelectedIndex = parserItem.SelectedParserIndex;

            SetStatusText();
        }

        private void SetStatusText()
        {
            // The checks run in order, so the first failing stage wins: a null parser list means
            // the file could not be read, an empty list means no parser fits, a negative index
            // means none is chosen, and an empty or missing result set means parsing is still
            // pending.
            if (_parserItem.PossibleParser == null)
                TextBlock_Status.Text = "unable to read file.";
            else if (_parserItem.PossibleParser.Count == 0)
                TextBlock_Status.Text = "no appropriate Parser found.";
            else if (_parserItem.SelectedParserIndex < 0)
                TextBlock_Status.Text = "chose Parser";
            else if (_parserItem.ResultSet == null || _parserItem.ResultSet.CountAll == 0)
                TextBlock_Status.Text = "ready to parse";
            else
                TextBlock_Status.Text = _parserItem.ResultStatus;
        }

        /// <summary>
        /// Refreshes the status text after the item's state has changed, for example after parsing.
        /// </summary>
        internal void UpdateStatus()
        {
            SetStatusText();
        }

        /// <summary>
        /// The owner receives the item and decides how to remove it.
        /// </summary>
        private void Button_Remove_Click(object sender, RoutedEventArgs e)
        {
            Remove?.Invoke(this, new EventArgs<SocietyStatementParserItem>(_parserItem));
        }
        #endregion
    }
}
