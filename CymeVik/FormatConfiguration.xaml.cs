/*
 * Builds one tab per worksheet of an Excel file so the user can choose a group for each sheet, the
 * data row where data starts and which group column name belongs to each sheet column, and saves
 * those choices as an XML list of FormatConfigurationResult. Init loads the sheets and any saved
 * configuration, then lays out each tab's grid and restores its earlier choices. Each tab's group
 * combo is the key of _comboBoxesColumnNames, which holds that tab's column combos. The selection
 * handlers use that map to keep a group on only one tab and a column name on only one column per
 * tab. Saving reads the choices back from the visual tree, writes the file and raises Saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using GalsaLin.Logging;
using GalsaLin.Events;
using GalsaLin.Persistence;

namespace CymeVik
{
    /// <summary>
    /// Interaction logic for FormatConfiguration.xaml
    /// </summary>
    public partial class FormatConfiguration : UserControl
    {
        /// <summary>
        /// Cell and label brushes plus shared margin and padding, reused by every generated cell.
        /// </summary>
        SolidColorBrush _excelColumnLabelBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.AliceBlue);
        SolidColorBrush _excelContentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.AntiqueWhite);
        Thickness _standardElementMargin = new Thickness(1);
        Thickness _standardTextPadding = new Thickness(2, 0, 0, 0);
        /// <summary>
        /// Group combos, one per tab, added in tab order by AddTabItem.
        /// </summary>
        List<ComboBox> _comboBoxesGroup = new List<ComboBox>();
        /// <summary>
        /// Group name to its selectable column names, as passed to Init; looked up whenever a tab's
        /// group is chosen or restored.
        /// </summary>
        Dictionary<string, IList<string>> _columnNames;
        /// <summary>
        /// Each tab's group combo mapped to the column combos in row 0 of that tab; the list is
        /// created empty in AddTabItem and filled in CreateAssociationCombo.
        /// </summary>
        Dictionary<ComboBox, List<ComboBox>> _comboBoxesColumnNames = new Dictionary<ComboBox, List<ComboBox>>();
        string _configFileName;

        public event EventHandler<EventArgs<List<FormatConfigurationResult>>> Saved;
        public event EventHandler Cancel;

        public FormatConfiguration()
        {
            InitializeComponent();
        }

        private void Clear()
        {
            Grid_Main.Children.Clear();
            Grid_Main.ColumnDefinitions.Clear();
            Grid_Main.RowDefinitions.Clear();
        }

        /// <summary>
        /// Every tab is offered every key of columnNames as a group. A saved entry is matched to a
        /// sheet by sheet name, and the first match wins; with no match, config is null and the tab
        /// starts empty. If the workbook yields no sheets, no tabs are created.
        /// </summary>
        public void Init(string excelFile, string configFile, Dictionary<string, IList<string>> columnNames, int maxRows, Log log)
        {
            _columnNames = columnNames;
            _configFileName = configFile;
            List<string> groupNames = new List<string>();

            foreach (var key in columnNames.Keys)
                groupNames.Add(key);

                        IList<ISheet> sheets = ExcelFunctions.GetSheetsFromExcelFile(excelFile, true, log);

            if (sheets != null)
            {
                // Returns an empty list when the file is missing, so the FirstOrDefault below
                // gives null rather than failing.
                List<FormatConfigurationResult> configs = ReadConfiguration(configFile);
                foreach (ISheet currentSheet in sheets)
                {
                    ComboBox groupCombo = null;
                    Grid grid = AddTabItem(currentSheet.SheetName, groupNames, log, out groupCombo);
                    FormatConfigurationResult config = configs.Where(p => p.sheetName == currentSheet.SheetName).FirstOrDefault();
                    Init(currentSheet, grid, maxRows, groupCombo, config, log);
                }
            }
        }

        /// <summary>
        /// Builds a two-row tab: row 0 holds the group chooser, row 1 a scrolling grid that Init
        /// fills. The group combo is registered in both group maps here, before any column combos
        /// exist.
        /// </summary>
        Grid AddTabItem(string sheetName, IList<string> groupNames, Log log, out ComboBox groupCombo)
        {
            TabItem tab = new TabItem();
            tab.Header = sheetName;
            TabControl_Main.Items.Add(tab);
            Grid grid_Main = new Grid();
            grid_Main.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            grid_Main.RowDefinitions.Add(new RowDefinition());
            tab.Content = grid_Main;
            // Group-Auswahl
            StackPanel stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Horizontal;
            grid_Main.Children.Add(stackPanel);
            TextBlock tb = new TextBlock();
            tb.Text = "Choose a group: ";
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            stackPanel.Children.Add(tb);
            groupCombo = new ComboBox();
            // FindVisualChild in CreateResultInstance looks the combo up by this name.
            groupCombo.Name = "comboBoxGroup";
            groupCombo.ItemsSource = groupNames;
            groupCombo.SelectionChanged += new SelectionChangedEventHandler(GroupNameSelectionChangedHandler);
            stackPanel.Children.Add(groupCombo);

            _comboBoxesGroup.Add(groupCombo);
            _comboBoxesColumnNames.Add(groupCombo, new List<ComboBox>());
            // ScrollViewer (scrollt nur auf der Client-Area)
            ScrollViewer scroll = new ScrollViewer();
            // Also found by name when saving, to reach the grid of radio buttons.
            scroll.Name = "scrollViewerContent";
            Grid.SetRow(scroll, 1);
            scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            grid_Main.Children.Add(scroll);
            Grid contentGrid = new Grid();
            contentGrid.ShowGridLines = true;
            contentGrid.Loaded += new RoutedEventHandler(ContentGrid_Loaded);

            scroll.Content = contentGrid;
            return contentGrid;
        }

        /// <summary>
        /// Runs once the grid is shown: the data columns (index 2 and up) get a fixed 200-pixel
        /// width. The radio and row-label columns 0 and 1 keep their Auto width.
        /// </summary>
        private void ContentGrid_Loaded(object sender, RoutedEventArgs e)
        {
            Grid contentGrid = sender as Grid;
            for (int i = 2; i < contentGrid.ColumnDefinitions.Count; i++)
                contentGrid.ColumnDefinitions[i].Width = new GridLength(200);
        }

        /// <summary>
        /// Keeps each group on at most one tab: any other tab showing the same group is reset, and
        /// this tab's column combos get that group's column names. Resetting another combo to index
        /// -1 fires this handler again, and the early return stops it there.
        /// </summary>
        private void GroupNameSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo.SelectedIndex == -1)
                return;

            foreach (ComboBox comboGroup in _comboBoxesGroup)
            {
                if (comboGroup != combo)
                {
                    if (comboGroup.SelectedItem == combo.SelectedItem)
                    {
                        UnselectGroup(comboGroup);
                    }
                }
            }

            foreach (ComboBox col in _comboBoxesColumnNames[combo])
                col.ItemsSource = _columnNames[combo.SelectedItem.ToString()];
        }

        /// <summary>
        /// Clears the tab's group selection and empties its column combos, so they cannot keep
        /// names from a group the tab no longer holds.
        /// </summary>
        private void UnselectGroup(ComboBox comboBox)
        {
            comboBox.SelectedIndex = -1;
            if (_comboBoxesColumnNames.ContainsKey(comboBox))
            {
                foreach (ComboBox combo in _comboBoxesColumnNames[comboBox])
                {
                    combo.ItemsSource = null;
                }
            }
        }

        /// <summary>
        /// Grid layout: row 0 has the column combos, row 1 the Excel column letters, and data from
        /// row 2; column 0 has the first-row radio buttons, column 1 the row numbers, and data from
        /// column 2. Data cell [r, c] goes to grid cell (r + 2, c + 2).
        /// </summary>
        void Init(ISheet sheet, Grid grid, int maxRows, ComboBox groupCombo, FormatConfigurationResult config, Log log)
        {
            // A null result becomes a 0 by 0 array. GetUpperBound then returns -1 on both
            // dimensions, so the counts below are 0 and only the header is built.
            object[,] dataArray = ExcelFunctions.GetRawDataFromExcelSheet(sheet, log, 100, -1) ?? new object[0, 0];
            int rowCount = dataArray.GetUpperBound(0) + 1;
            int columnCount = dataArray.GetUpperBound(1) + 1;

            CreateGridColumns(grid, columnCount + 2);
            CreateGridRows(grid, rowCount + 3, maxRows);
            CreateHeader(grid);
            CreateExcelColumnLabels(grid, columnCount);
            // Must run before the radio buttons and content are added. It may set the group
            // combo's selection, which fires GroupNameSelectionChangedHandler while the tab's
            // column combo list is still empty.
            CreateAssociationCombo(grid, columnCount, groupCombo, config);
            CreateFirstDataRowSelector(grid, rowCount, maxRows, config);
            CreateExcelRowLabels(grid, rowCount, maxRows);
            CreateContent(grid, dataArray, maxRows);
        }

        /// <summary>
        /// The list passed to Saved is the same one written to the file.
        /// </summary>
        private void Button_SaveClick(object sender, RoutedEventArgs e)
        {
            List<FormatConfigurationResult> configuration = CreateResultInstance();
            WriteConfiguration(configuration, _configFileName, new Log());
            if (Saved != null)
                Saved(this, new EventArgs<List<FormatConfigurationResult>>(configuration));
        }

        private void Button_CancelClick(object sender, RoutedEventArgs e)
        {
            if (Cancel != null)
                Cancel(this, new System.EventArgs());
        }

        /// <summary>
        /// Only tabs with a chosen group produce an entry; other tabs are skipped. FirstDataRow is
        /// a zero-based data row and stays -1 when no radio is checked. ColumnAssociation maps
        /// column names to zero-based sheet columns: a combo in grid column 4 stores 2, which is
        /// column C.
        /// </summary>
        private List<FormatConfigurationResult> CreateResultInstance()
        {
            List<FormatConfigurationResult> resultList = new List<FormatConfigurationResult>();
            // Für jedes Tabsheet ein Dict.
            foreach (TabItem item in TabControl_Main.Items)
            {
                // FormatConfigurationResult Objekt erstellen.
                FormatConfigurationResult FormatConfigurationResult = new FormatConfigurationResult();
                ComboBox comboBoxGroup = FindVisualChild<ComboBox>(item.Content as DependencyObject, "comboBoxGroup");
                // GroupName
                if (comboBoxGroup.SelectedItem != null)
                {
                    FormatConfigurationResult.group = comboBoxGroup.SelectedItem.ToString();
                    // SheetName
                    FormatConfigurationResult.sheetName = item.Header.ToString();
                    // Im Inhalt des ScrollViewers suchen: sein Template (das den Inhalt erst in den Visual Tree bringt) wird nur für angezeigte Tabs angewendet.
                    ScrollViewer scroll = FindVisualChild<ScrollViewer>(item.Content as DependencyObject, "scrollViewerContent");
                    IEnumerable<RadioButton> radioButtons = FindVisualChildren<RadioButton>(scroll.Content as DependencyObject);
                    foreach (RadioButton radioBtn in radioButtons)
                    {
                        // FirstRow - Nummer merken.
                        if (radioBtn.IsChecked == true)
                        {
                            // Radio buttons start in grid row 2, so grid row 5 gives FirstDataRow
                            // 3, the row labelled 4.
                            FormatConfigurationResult.FirstDataRow = Grid.GetRow(radioBtn) - 2;
                            break;
                        }
                    }

                    // ColumnsAssociations merken.
                    foreach (ComboBox combo in _comboBoxesColumnNames[comboBoxGroup])
                        if (combo.SelectedItem != null)
                            FormatConfigurationResult.ColumnAssociation.Add(combo.SelectedItem.ToString(), Grid.GetColumn(combo) - 2);
                    // Dictionary.Add throws on a repeated key; AssociationSelectionChangedHandler
                    // clears duplicate names within a tab so each name reaches this point once.
                    resultList.Add(FormatConfigurationResult);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Only the first maxRows rows are shown when maxRows is positive and smaller than the
        /// data. Null or empty cells get no element, so those grid cells stay blank.
        /// </summary>
        private void CreateContent(Grid grid, object[,] dataArray, int maxRows)
        {
            int rowCount = dataArray.GetUpperBound(0) + 1;
            if (maxRows > 0 && maxRows < rowCount)
                rowCount = maxRows;

            for (int row = 0; row < rowCount; row++)
            {
                for (int col = 0; col <= dataArray.GetUpperBound(1); col++)
                {
                    if (dataArray[row, col] == null || dataArray[row, col].ToString() == String.Empty)
                        continue;
                    Border edge = new Border();
                    edge.Background = _excelContentBrush;
                    edge.BorderBrush = _excelColumnLabelBrush;
                    edge.Margin = _standardElementMargin;
                    edge.Padding = _standardTextPadding;
                    TextBlock tb = new TextBlock();
                    tb.Text = dataArray[row, col].ToString();
                    tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    edge.Child = tb;
                    AddControl2Grid(grid, edge, row + 2, col + 2);
                }
            }
        }

        /// <summary>
        /// Labels are 1-based like Excel row numbers: grid row 2 shows "1", grid row 3 shows "2".
        /// </summary>
        private void CreateExcelRowLabels(Grid grid, int rowCount, int maxRows)
        {
            int maxRowCount = rowCount;
            if (maxRows > 0 && maxRows < maxRowCount)
                maxRowCount = maxRows;

            for (int i = 2; i < maxRowCount + 2; i++)
            {
                Border edge = new Border();
                edge.Margin = _standardElementMargin;
                edge.Padding = _standardTextPadding;
                TextBlock tb = new TextBlock();
                tb.Text = (i - 1).ToString();
                tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                edge.Child = tb;
                AddControl2Grid(grid, edge, i, 1);
            }
        }

        /// <summary>
        /// The radio buttons have no GroupName but share one parent grid, so WPF lets only one per
        /// tab be checked. A saved FirstDataRow of 0 checks the button in grid row 2.
        /// </summary>
        private void CreateFirstDataRowSelector(Grid grid, int rowCount, int maxRows, FormatConfigurationResult config)
        {
            int maxRowCount = rowCount;
            if (maxRows > 0 && maxRows < maxRowCount)
                maxRowCount = maxRows;

            for (int i = 2; i < maxRowCount + 2; i++)
            {
                RadioButton radioButton = new RadioButton();
                if (config != null && config.FirstDataRow == i - 2)
                    radioButton.IsChecked = true;
                AddControl2Grid(grid, radioButton, i, 0);
            }
        }

        /// <summary>
        /// Fills the 2 by 2 corner above the radio and row-number columns; its fixed 40-pixel width
        /// makes the text wrap.
        /// </summary>
        private void CreateHeader(Grid grid)
        {
            Border edge = new Border();
            TextBlock tb = new TextBlock() { Text = "First Data Row", TextWrapping = TextWrapping.Wrap };
            edge.Child = tb;
            Grid.SetColumnSpan(edge, 2);
            Grid.SetRowSpan(edge, 2);
            edge.Width = 40;
            edge.Margin = _standardElementMargin;
            AddControl2Grid(grid, edge, 0, 0);
        }

        /// <summary>
        /// Adds rowCount row definitions, or only maxRows of them when maxRows is positive and
        /// smaller.
        /// </summary>
        private void CreateGridRows(Grid grid, int rowCount, int maxRows)
        {
            int maxRowCount = rowCount;
            if (maxRows > 0 && maxRows < maxRowCount)
                maxRowCount = maxRows;

            for (int i = 0; i < maxRowCount; i++)
            {
                RowDefinition row = new RowDefinition();
                grid.RowDefinitions.Add(row);
            }
        }

        /// <summary>
        /// With a saved config, the tab's group is selected first and the column combos get that
        /// group's names directly. The indexer needs config.group to be a key of _columnNames; any
        /// other value throws KeyNotFoundException. Without a config the combos have no items until
        /// a group is chosen.
        /// </summary>
        private void CreateAssociationCombo(Grid grid, int columnCount, ComboBox groupCombo, FormatConfigurationResult config)
        {
            IList<string> groupNames = null;
            if (config != null)
            {
                groupCombo.SelectedItem = config.group;
                groupNames = _columnNames[config.group];
            }
            for (int i = 2; i < columnCount + 2; i++)
            {
                ComboBox combo = new ComboBox();
                combo.ItemsSource = groupNames;
                combo.Margin = _standardElementMargin;
                combo.SelectionChanged += new SelectionChangedEventHandler(AssociationSelectionChangedHandler);
                // Ev. Werte aus config in Combobox setzen.
                if (config != null)
                {
                    foreach (string sheetColumns in config.ColumnAssociation.Keys)
                        if (config.ColumnAssociation[sheetColumns] == i - 2)
                            combo.SelectedItem = sheetColumns;
                }

                AddControl2Grid(grid, combo, 0, i);
                // Adding the combo here lets later group changes and the duplicate check find it.
                _comboBoxesColumnNames[groupCombo].Add(combo);
                // Resizer anbringen
                GridSplitter splitter = new GridSplitter();
                splitter.Width = 4;
                splitter.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                splitter.Margin = new Thickness(0, 0, -2, 0);
                splitter.ResizeBehavior = GridResizeBehavior.CurrentAndNext;
                splitter.ResizeDirection = GridResizeDirection.Columns;
                Grid.SetRowSpan(splitter, 999);
                
                AddControl2Grid(grid, splitter, 0, i);
            }
        }

        /// <summary>
        /// Limits the search to the list holding the sender, which is the sender's own tab. Any
        /// other combo there showing the same name is cleared, so one name maps to at most one
        /// column. Clearing fires this handler again with a null selection, which matches nothing.
        /// </summary>
        private void AssociationSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            // Nur die Spalten-Comboboxen des eigenen Tabs prüfen (nicht die der zuletzt gewählten Gruppe).
            foreach (ComboBox comboCol in _comboBoxesColumnNames.Values.Where(p => p.Contains(combo)).SelectMany(p => p))
            {
                if (comboCol != combo)
                {
                    if (comboCol.SelectedItem != null && comboCol.SelectedItem.Equals(combo.SelectedItem))
                    {
                        comboCol.SelectedIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// ConvertNumToColString is zero-based in NPOI: 0 gives "A", 25 gives "Z", 26 gives "AA".
        /// </summary>
        private void CreateExcelColumnLabels(Grid grid, int columnCount)
        {
            for (int i = 2; i < columnCount + 2; i++)
            {
                Border edge = new Border();
                edge.Margin = _standardElementMargin;
                edge.Padding = _standardTextPadding;
                TextBlock tb = new TextBlock();
                tb.Text = CellReference.ConvertNumToColString(i - 2);
                tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                edge.Child = tb;
                AddControl2Grid(grid, edge, 1, i);
            }
        }

        /// <summary>
        /// Every column is Auto at first; ContentGrid_Loaded later fixes the data columns at 200
        /// pixels.
        /// </summary>
        private void CreateGridColumns(Grid grid, int columnCount)
        {
            for (int i = 0; i < columnCount; i++)
            {
                ColumnDefinition col = new ColumnDefinition();
                grid.ColumnDefinitions.Add(col);
                if (i <= 1)
                    col.Width = GridLength.Auto;
                else
                {
                    col.Width = GridLength.Auto;
                }
            }
        }

        /// <summary>
        /// Sets the attached row and column before the element joins the grid.
        /// </summary>
        private void AddControl2Grid(Grid grid, UIElement control, int row, int col)
        {
            Grid.SetRow(control, row);
            Grid.SetColumn(control, col);
            grid.Children.Add(control);
        }

        /// <summary>
        /// Walks the visual tree depth-first and lazily, yielding each match and still descending
        /// into it. Elements not yet in the visual tree, such as content of tabs never displayed,
        /// are not reached.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that returns the first element of type T with the given Name, or null
        /// when none is found or depObj is null.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject depObj, string name) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        if ((child) as FrameworkElement != null && ((child) as FrameworkElement).Name == name)
                            return (T)child;
                    }

                    T childOfChild = FindVisualChild<T>(child, name);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the file's content with the serialized list. Any exception is logged to the
        /// given log and not rethrown, so callers cannot tell a failed write from a successful one.
        /// </summary>
        public void WriteConfiguration(List<FormatConfigurationResult> configuration, string file, Log log)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(file))
                {
                    sw.Write(Serialize(configuration));
                }
            }
            catch (Exception ex)
            {
                log.Add("Error writing Config-File: '" + ex.Message, EnumLogLevel.Error);
            }
        }

        /// <summary>
        /// A missing file gives an empty list. DTD processing is prohibited and no resolver is set,
        /// so the XML cannot pull in external entities. Malformed content lets the serializer's
        /// exception propagate to the caller.
        /// </summary>
        public static List<FormatConfigurationResult> ReadConfiguration(string file)
        {
            if (!File.Exists(file))
                return new List<FormatConfigurationResult>();
            System.Collections.Generic.List<FormatConfigurationResult> configuration = null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<FormatConfigurationResult>));

            using (StreamReader sr = new StreamReader(file))
            using (XmlReader xmlReader = XmlReader.Create(sr, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                configuration = (List<FormatConfigurationResult>)xmlSerializer.Deserialize(xmlReader);
            }
            return configuration;
        }

        /// <summary>
        /// Returns an empty string for null; otherwise the XML text of value, built in memory and
        /// written out by WriteConfiguration.
        /// </summary>
        private string Serialize<T>(T value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            StringWriter stringWriter = new StringWriter();
            using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
            {
                xmlSerializer.Serialize(xmlWriter, value);
                return stringWriter.ToString();
            }
        }
    }

    /// <summary>
    /// One sheet's saved choices, stored with XmlSerializer; the public settable properties are
    /// what reach the file.
    /// </summary>
    public class FormatConfigurationResult
    {
        public FormatConfigurationResult()
        {
            ColumnAssociation = new SerializableDictionary<string, int>();
            // -1 means no first data row was chosen; saved choices are zero-based row indexes.
            // group stays null until a group is selected.
            FirstDataRow = -1;
            sheetName = String.Empty;
        }
        public string sheetName { get; set; }
        public SerializableDictionary<string, int> ColumnAssociation { get; set; }
        public int FirstDataRow { get; set; }
        public string group { get; set; }
    }
}
