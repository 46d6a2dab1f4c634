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
        SocietyStatementParserItem _parser;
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
        public void Init(SocietyStatementParserItem parser)
        {
            _parser = parser;
            TextBlock_FileName.Text = System.IO.Path.GetFileName(parser.FullFilename);
            TextBlock_ToolTip.Text = parser.FullFilename;
            ComboBox_Parser.ItemsSource = parser.PossibleParser;
            ComboBox_Parser.SelectedIndex = parser.SelectedParserIndex;

            SetStatusText();
        }

        private void SetStatusText()
        {
            if (_parser.PossibleParser == null)
                TextBlock_Status.Text = "unable to read file.";
            else if (_parser.PossibleParser.Count == 0)
                TextBlock_Status.Text = "no appropriate Parser found.";
            else if (_parser.SelectedParserIndex < 0)
                TextBlock_Status.Text = "chose Parser";
            else if (_parser.ResultSet == null || _parser.ResultSet.CountAll == 0)
                TextBlock_Status.Text = "ready to parse";
            else
                TextBlock_Status.Text = _parser.ResultStatus;
        }

        internal void UpdateStatus()
        {
            SetStatusText();
        }

        private void Button_Remove_Click(object sender, RoutedEventArgs e)
        {
            Remove?.Invoke(this, new EventArgs<SocietyStatementParserItem>(_parser));
        }
        #endregion
    }
}
