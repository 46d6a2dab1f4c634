/*
 * Renders one group of conflicting address records as an expandable card. The header key has one
 * field left null, and GetInconsistencyType picks that field. CreateHeader shows the header's
 * other three fields and names the differing one. CreateVariant then adds a shaded cell to
 * Grid_Details for each variant, showing that variant's value of the field and spanning one grid
 * row per source entry; each row holds the address type, the displayed row number and an Open File
 * button. Each variant's placement is computed from the grid's row count before its entries are
 * added, so variants must be created one after another.
 */
using System.Windows;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for DisplayInconsistencyItem.xaml
    /// </summary>
    internal partial class DisplayInconsistencyItem : UserControl
    {
        internal DisplayInconsistencyItem(AddressInconsistencyCheckItemKey keyWithNulledInconsistency, Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>> dictionary)
        {
            InitializeComponent();

            Init(keyWithNulledInconsistency, dictionary);
        }

        private void Init(AddressInconsistencyCheckItemKey keyWithNulledInconsistency, Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>> dictionary)
        {
            // The field type is computed once and passed on, so the header and every variant refer
            // to the same field.
            AddressInconsistencyType inconsistencyType = GetInconsistencyType(keyWithNulledInconsistency);

            CreateHeader(keyWithNulledInconsistency, inconsistencyType);

            // Zero-based index of the variant, used only to alternate the shading.
            int elementCount = 0;
            foreach (var key in dictionary.Keys)
            {

                CreateVariant(key, dictionary[key], inconsistencyType, elementCount);

                elementCount++;
            }
        }

        private void CreateVariant(AddressInconsistencyCheckItemKey key, HashSet<AddressInconsistencyCheckItemValue> hashSet, AddressInconsistencyType inconsistencyType, int elementCount)
        {
            Border variantBorder = new Border();

            // alternate background color
            if (elementCount % 2 == 0)
            {
                // Even indexes (0, 2, …) get the darker gray and odd ones the lighter gray, so
                // neighbouring variants stand apart.
                variantBorder.Background = new SolidColorBrush(Color.FromRgb(204, 204, 204));
            }
            else
            {
                variantBorder.Background = new SolidColorBrush(Color.FromRgb(238, 238, 238));
            }

            variantBorder.SetValue(Grid.ColumnProperty, 1);
            // No row has been added for this variant yet, so the current count is the index its
            // first entry row will get. For example, with 3 rows already present and 2 entries,
            // the cell starts at row 3 and, with the span below, covers rows 3 and 4.
            variantBorder.SetValue(Grid.RowProperty, Grid_Details.RowDefinitions.Count);
            variantBorder.SetValue(Grid.RowSpanProperty, hashSet.Count);
            variantBorder.Margin = new Thickness(0, 5, 0, 2);
            variantBorder.Padding = new Thickness(4);

            TextBlock blockText = new TextBlock();
            blockText.Text = GetTextByType(key, inconsistencyType);

            variantBorder.Child = blockText;

            Grid_Details.Children.Add(variantBorder);

            Rectangle rectangle = new Rectangle();
            rectangle.Height = 1;
            rectangle.Fill = new SolidColorBrush(Color.FromRgb(201, 201, 201));
            rectangle.Margin = new Thickness(0, 3, 0, 0);
            // This line sits in the same first row as the variant cell and is aligned to its top,
            // so it separates this variant from the one above.
            rectangle.SetValue(Grid.RowProperty, Grid_Details.RowDefinitions.Count);
            rectangle.SetValue(Grid.ColumnProperty, 1);
            // An oversized span reaches every column to the right, because the grid limits a span
            // to the columns it actually has.
            rectangle.SetValue(Grid.ColumnSpanProperty, 999);
            rectangle.VerticalAlignment = VerticalAlignment.Top;

            Grid_Details.Children.Add(rectangle);

            foreach (var item in hashSet)
            {

                // Auto height lets each entry row grow to fit its content. One row is added per
                // entry, which is what the RowSpan set above counted on.
                RowDefinition rowDefinition = new RowDefinition();
                rowDefinition.Height = new GridLength(0, GridUnitType.Auto);
                Grid_Details.RowDefinitions.Add(rowDefinition);

                Rectangle itemSeparator = new Rectangle();
                itemSeparator.Height = 1;
                itemSeparator.Fill = new SolidColorBrush(Color.FromRgb(201, 201, 201));
                itemSeparator.Margin = new Thickness(0, 3, 0, 0);
                // After the add, Count - 1 is the index of the row just created, and every element
                // of this entry shares it.
                itemSeparator.SetValue(Grid.RowProperty, Grid_Details.RowDefinitions.Count - 1);
                itemSeparator.SetValue(Grid.ColumnProperty, 2);
                itemSeparator.SetValue(Grid.ColumnSpanProperty, 999);
                itemSeparator.VerticalAlignment = VerticalAlignment.Top;

                Grid_Details.Children.Add(itemSeparator);

                TextBlock textBlockAddressType = new TextBlock();
                textBlockAddressType.Text = item.AddressType.ToString();
                textBlockAddressType.SetValue(Grid.ColumnProperty, 2);
                textBlockAddressType.SetValue(Grid.RowProperty, Grid_Details.RowDefinitions.Count - 1);
                textBlockAddressType.Margin = new Thickness(10, 5, 0, 2);
                textBlockAddressType.VerticalAlignment = VerticalAlignment.Bottom;

                Grid_Details.Children.Add(textBlockAddressType);

                TextBlock textBlockFileRow = new TextBlock();
                // For example, a stored Row of 4 is shown as 5.
                textBlockFileRow.Text = (item.Row + 1).ToString();
                // Excel starts at 1 and offsets the header!!
                textBlockFileRow.SetValue(Grid.ColumnProperty, 3);
                textBlockFileRow.SetValue(Grid.RowProperty, Grid_Details.RowDefinitions.Count - 1);
                textBlockFileRow.Margin = new Thickness(10, 5, 0, 2);
                textBlockFileRow.VerticalAlignment = VerticalAlignment.Bottom;

                Grid_Details.Children.Add(textBlockFileRow);

                Button buttonOpenFile = new Button();
                buttonOpenFile.Content = "Open File";
                // The file name travels in the button's Tag, so one shared click handler serves
                // every entry.
                buttonOpenFile.Tag = item.FileName;
                buttonOpenFile.SetValue(Grid.ColumnProperty, 4);
                buttonOpenFile.SetValue(Grid.RowProperty, Grid_Details.RowDefinitions.Count - 1);
                buttonOpenFile.Margin = new Thickness(10, 3, 0, 0);
                buttonOpenFile.VerticalAlignment = VerticalAlignment.Bottom;
                buttonOpenFile.Click += Button_OpenFile_Click;

                Grid_Details.Children.Add(buttonOpenFile);
            }
        }

        private void Button_OpenFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button clickedButton = sender as Button;
            // With UseShellExecute the name is handed to the operating system shell, so a document
            // opens in the program registered for its file type.
            Process.Start(new ProcessStartInfo(clickedButton.Tag.ToString()) { UseShellExecute = true });
        }

        private string GetTextByType(AddressInconsistencyCheckItemKey key, AddressInconsistencyType inconsistencyType)
        {
            // Returns the variant's own value of the field that the header key leaves null.
            switch (inconsistencyType)
            {
                case AddressInconsistencyType.Name:
                    return key.Name;
                case AddressInconsistencyType.Street:
                    return key.Street;
                case AddressInconsistencyType.PostalCode:
                    return key.PostalCode;
                case AddressInconsistencyType.City:
                    return key.City;
                default:
                    // Reached for AddressInconsistencyType.none, which means the header key had no
                    // null field.
                    return "Unknown (data error)";
            }
        }

        private void CreateHeader(AddressInconsistencyCheckItemKey keyWithNulledInconsistency, AddressInconsistencyType inconsistencyType)
        {
            TextBlock_InconsistencyType.Text = GetLabelForInconsistencyType(inconsistencyType);

            // The header's own value for the differing field is null, so that label and value pair
            // is collapsed rather than shown empty. Any other type leaves all four pairs visible.
            switch (inconsistencyType)
            {
                case AddressInconsistencyType.Name:
                    TextBlock_Name_Label.Visibility = Visibility.Collapsed;
                    TextBlock_Name_Value.Visibility = Visibility.Collapsed;
                    break;
                case AddressInconsistencyType.Street:
                    TextBlock_Street_Label.Visibility = Visibility.Collapsed;
                    TextBlock_Street_Value.Visibility = Visibility.Collapsed;
                    break;
                case AddressInconsistencyType.PostalCode:
                    TextBlock_Postalcode_Label.Visibility = Visibility.Collapsed;
                    TextBlock_Postalcode_Value.Visibility = Visibility.Collapsed;
                    break;
                case AddressInconsistencyType.City:
                    TextBlock_City_Label.Visibility = Visibility.Collapsed;
                    TextBlock_City_Value.Visibility = Visibility.Collapsed;
                    break;
            }

            // All four values are assigned, including the null one, which stays hidden by the
            // collapse above.
            TextBlock_Name_Value.Text = keyWithNulledInconsistency.Name;
            TextBlock_Street_Value.Text = keyWithNulledInconsistency.Street;
            TextBlock_Postalcode_Value.Text = keyWithNulledInconsistency.PostalCode;
            TextBlock_City_Value.Text = keyWithNulledInconsistency.City;
        }

        private AddressInconsistencyType GetInconsistencyType(AddressInconsistencyCheckItemKey keyWithNulledInconsistency)
        {
            // The checks run in the fixed order Name, Street, PostalCode, City, so if several
            // fields are null, the first in this order wins.
            if (keyWithNulledInconsistency.Name == null)
            {
                return AddressInconsistencyType.Name;
            }
            else if (keyWithNulledInconsistency.Street == null)
            {
                return AddressInconsistencyType.Street;
            }
            else if (keyWithNulledInconsistency.PostalCode == null)
            {
                return AddressInconsistencyType.PostalCode;
            }
            else if (keyWithNulledInconsistency.City == null)
            {
                return AddressInconsistencyType.City;
            }
            else
            {
                // A key with no null field yields none, which both the label lookup and the text
                // lookup turn into the data error text.
                return AddressInconsistencyType.none;
            }
        }

        private string GetLabelForInconsistencyType(AddressInconsistencyType type)
        {

            switch (type)
            {

                case AddressInconsistencyType.Name:
                    return "Name";
                case AddressInconsistencyType.Street:
                    return "Street";
                case AddressInconsistencyType.PostalCode:
                    return "Postal code";
                case AddressInconsistencyType.City:
                    return "City";
                default:
                    return "Unknown (data error)";
            }
        }

        private void Button_Expand_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The arrow shows ▼ while the details are collapsed and ▲ while they are visible.
            if (Grid_Details.Visibility == Visibility.Visible)
            {

                Grid_Details.Visibility = Visibility.Collapsed;
                Button_Expand.Content = "▼";
            }
            else
            {

                Grid_Details.Visibility = Visibility.Visible;
                Button_Expand.Content = "▲";
            }
        }
    }
}
