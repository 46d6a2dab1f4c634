/*
 * Edits a SimpleSheetConfigurationClass in a WPF control. Init fills the sheet-name and first-row
 * boxes and builds one label and text-box row for each key of the column map. Save validates the
 * boxes, writes them back into the same object and raises ConfigurationSaved. Row and column
 * numbers stay zero-based in the object and are shown one-based, or as column letters when
 * UseLettersForColumnAssociation is set. Init must run before Save, since the save path needs the
 * stored configuration and enum type, while Cancel only raises ConfigurationCanceled and leaves
 * the object untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalsaLin.Attributes;
using GalsaLin.Events;
using GalsaLin.Logging;
using GalsaLin.Persistence;
using GalsaLin.WPF;

namespace CymeVik.Config
{
    /// <summary>
    /// Interaction logic for SimpleSheetConfig.xaml
    /// </summary>
    public partial class SimpleSheetConfig : UserControl
    {
        /// <summary>
        /// Configuration passed to Init; it is edited in place on save and sent out with
        /// ConfigurationSaved.
        /// </summary>
        private SimpleSheetConfigurationClass _configuration;
        /// <summary>
        /// Optional enum type whose display texts label the column keys; when it is null, the raw
        /// keys are shown.
        /// </summary>
        private Type _enumType;

        public SimpleSheetConfig()
        {
            InitializeComponent();
            UseLettersForColumnAssociation = true;
        }

        public event EventHandler<EventArgs<SimpleSheetConfigurationClass>> ConfigurationSaved;

        public event EventHandler ConfigurationCanceled;

        /// <summary>
        /// Only affects how Init shows stored columns, so set it before Init; parsing on save
        /// accepts numbers and letters either way.
        /// </summary>
        public bool UseLettersForColumnAssociation { get; set; }

        public void Init(SimpleSheetConfigurationClass config, Type enumType)
        {
            if (config == null) throw new ArgumentNullException(nameof(config), $"The parameter [{nameof(config)}] can't be null");

            Grid_ColumnMapping.Children.Clear();

            TextBox_SheetName.Text = config.SheetName;
            // The stored row is zero-based and shown one-based, so FirstDataRow 0 appears as "1".
            TextBox_FirstDataRow.Text = (config.FirstDataRow + 1).ToString();

            // A null map is replaced so the loop has something to enumerate; an empty map leaves
            // the grid without rows.
            if (config.ColumnAsociation == null) config.ColumnAsociation = new SerializableDictionary<string, int>();

            var row = 0;
            foreach (var item in config.ColumnAsociation.Keys)
            {
                var rowDef = new RowDefinition()
                {
                    Height = new GridLength(0, GridUnitType.Auto),
                };
                Grid_ColumnMapping.RowDefinitions.Add(rowDef);

                var descriptionDisplay = new TextBlock()
                {
                    Margin = new Thickness(5),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Text = GetColumnDescriptionDisplay(item, enumType),
                };
                descriptionDisplay.SetValue(Grid.RowProperty, row);
                Grid_ColumnMapping.Children.Add(descriptionDisplay);

                // The key goes into Tag so the check and save passes can map each box back to its
                // dictionary entry.
                var columnValue = new TextBox()
                {
                    Margin = new Thickness(2),
                    Tag = item,
                    Text = GetColumnNameDisplay(config.ColumnAsociation[item]),
                };
                columnValue.SetValue(Grid.RowProperty, row);
                columnValue.SetValue(Grid.ColumnProperty, 1);
                Grid_ColumnMapping.Children.Add(columnValue);

                row++;
            }

            _configuration = config;
            _enumType = enumType;
        }

        /// <summary>
        /// Returns the key itself when there is no enum type or when the key isn't a member name,
        /// since Parse then throws and the catch swallows it. Parsing ignores case.
        /// </summary>
        private string GetColumnDescriptionDisplay(string enumItem, Type enumType)
        {
            if (enumType == null) return enumItem;

            try
            {
                var enumValue = Enum.Parse(enumType, enumItem, true) as Enum;
                if (enumValue == null)
                    return enumItem;

                return DisplayAttribute.GetDisplay(enumValue);
            }
            catch (Exception)
            {
            }

            return enumItem;
        }

        private string GetColumnNameDisplay(int columnNumber)
        {
            // Stored numbers are zero-based, so column 2 shows as "3" when numbers are used.
            if (UseLettersForColumnAssociation)
                return ExcelFunctions.GetColumnName(columnNumber);
            return (columnNumber + 1).ToString();
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written and no event fires while any check fails; the user sees every
            // problem in one message.
            if (!UpdateConfigurationItem())
                return;

            ConfigurationSaved?.Invoke(this, new EventArgs<SimpleSheetConfigurationClass>(_configuration));
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            ConfigurationCanceled?.Invoke(this, new System.EventArgs());
        }

        private bool UpdateConfigurationItem()
        {
            // Guards against Save being clicked before Init has stored a configuration.
            if (_configuration == null) throw new NullReferenceException($"The variable [{nameof(_configuration)}] is null. Maybe you forgot to initialized the control using the {nameof(Init)} method?");

            var log = CheckConfiguration();
            if (log.Count > 0)
            {
                MessageBox.Show(log.ToString(), "Can't save configuration", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            _configuration.SheetName = TextBox_SheetName.Text;

            // The return value can be ignored because CheckConfiguration already rejected
            // non-numeric input; a typed "1" becomes FirstDataRow 0.
            int.TryParse(TextBox_FirstDataRow.Text, out var firstDataRow);
            _configuration.FirstDataRow = firstDataRow - 1;

            var textBoxList = WpfHelper.FindVisualChildren<TextBox>(Grid_ColumnMapping);
            foreach (var ctrl in textBoxList)
            {
                // A numeric entry is one-based, so "3" becomes 2; any other text is treated as a
                // column name and converted by ExcelFunctions.
                if (!int.TryParse(ctrl.Text, out var columnValue))
                {
                    columnValue = ExcelFunctions.GetColumnNumber(ctrl.Text);
                }
                else
                    columnValue -= 1;

                // Tags come from the map's own keys, so this overwrites existing entries rather
                // than adding new ones.
                _configuration.ColumnAsociation[ctrl.Tag.ToString()] = columnValue;
            }

            return true;
        }

        private Log CheckConfiguration()
        {
            // Every problem is collected rather than stopping at the first, so one message box can
            // list them all.
            var log = new Log();
            if (string.IsNullOrWhiteSpace(TextBox_SheetName.Text))
                log.Add("The entry for column [Sheet Name] can't be empty.");

            if (!int.TryParse(TextBox_FirstDataRow.Text, out var firstDataRow))
                log.Add("The entry for [First Data Row] has to be number.");

            var textBoxList = WpfHelper.FindVisualChildren<TextBox>(Grid_ColumnMapping);
            foreach (var ctrl in textBoxList)
            {
                if (string.IsNullOrWhiteSpace(ctrl.Text))
                {
                    log.Add($"The entry for column [{GetColumnDescriptionDisplay(ctrl.Tag.ToString(), _enumType)}] can't be empty.");
                    // An empty entry is reported once and skips the range check.
                    continue;
                }

                if (!int.TryParse(ctrl.Text, out var columnValue))
                {
                    columnValue = ExcelFunctions.GetColumnNumber(ctrl.Text);
                }
                else
                    columnValue -= 1;

                // The valid zero-based range is 0 to 16383, so the entry "0" gives -1 and "16385"
                // gives 16384, and both are rejected.
                if (columnValue < 0 || columnValue > 16384 - 1)
                    log.Add($"An excel sheet can have a maximum of 16.384, so your column number has to be in between 1 and 16.384, which is not the case for column [{GetColumnDescriptionDisplay(ctrl.Tag.ToString(), _enumType)}].");
            }

            return log;
        }
    }
}
