/*
 * Builds the panel of address inconsistencies from an AddressInconsistencyCheck. The constructor
 * runs TestOn3Of4 once, and each entry of its result becomes a DisplayInconsistencyItem, wrapped
 * in a gray border and stacked in dictionary order. When the result is empty, a single message
 * line is shown instead.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for DisplayInconsistencies.xaml
    /// </summary>
    internal partial class DisplayInconsistencies : UserControl
    {
        internal DisplayInconsistencies(AddressInconsistencyCheck addressInconsistencyChecker)
        {
            InitializeComponent();

            Init(addressInconsistencyChecker);
        }

        private void Init(AddressInconsistencyCheck addressInconsistencyChecker)
        {
            // Each outer key goes to the item view as its header key, and the dictionary stored
            // under it becomes that item's list of variants.
            var inconsistencies = addressInconsistencyChecker.TestOn3Of4();

            if (inconsistencies.Count > 0)
            {
                foreach (var key in inconsistencies.Keys)
                {

                    CreateInconstistentDataElement(key, inconsistencies[key]);
                }
            }
            else
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Text = "No inconsistencies found in your data.";
                this.StackPanel_InconsistencyItems.Children.Add(textBlock);
            }
        }

        private void CreateInconstistentDataElement(AddressInconsistencyCheckItemKey keyWithNulledInconsistency, Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>> dictionary)
        {
            // The item view builds all of its content in its constructor, so it is complete before
            // it is bordered and added to the stack.
            DisplayInconsistencyItem inconsistentDataElement = new DisplayInconsistencyItem(keyWithNulledInconsistency, dictionary);

            Border border = new Border();
            border.BorderThickness = new Thickness(2);
            border.BorderBrush = new SolidColorBrush(Color.FromRgb(201, 201, 201));
            border.Padding = new Thickness(5);
            border.Child = inconsistentDataElement;

            this.StackPanel_InconsistencyItems.Children.Add(border);
        }
    }
}
