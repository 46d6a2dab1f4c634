/*
 * Shows GemaEaUDisplayItem rows in a list view that can be grouped, filtered and sorted. Init
 * binds the items and sets up filtering and grouping on the default collection view. The
 * configuration control raises CreatedFilter; its handler records the attribute/value pair in
 * _filter, adds the filter chip to WrapPanel_Filter and refreshes the view. Each chip's Remove
 * event undoes that. _filter is the state that Filter reads on every refresh, so it must be
 * updated before Refresh is called. Header clicks replace the view's sort with one on the clicked
 * column and move the sort adorner there.
 */
using GalsaLin.Events;
using GalsaLin.WPF;
using GemaStatementParser.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace GemaStatementParser.Views
{
    /// <summary>
    /// Interaktionslogik für GemaEaUDisplay.xaml
    /// </summary>
    public partial class GemaEaUDisplay : UserControl
    {
        /// <summary>
        /// Maps a filter attribute name to its accepted values. Values under one key are
        /// alternatives, and every key present must match. A key is removed once its set is empty,
        /// so a missing key means no restriction on that attribute.
        /// </summary>
        private Dictionary<string, HashSet<string>> _filter;
        /// <summary>
        /// Adorner on the currently sorted column header. It is null until the first header click,
        /// and its Direction decides the next sort direction.
        /// </summary>
        private ListViewSortAdorner _sortAdorner;
        #region ctor
        public GemaEaUDisplay()
        {
            InitializeComponent();
            _filter = new Dictionary<string, HashSet<string>>();
            // Every filter chip reaches this control only through this subscription to its own
            // configuration object.
            GemaEaUFilterConfiguration_Object.CreatedFilter += new EventHandler<GalsaLin.Events.EventArgs<FilterDisplayItem>>(CreatedFilterHandler);
        }

        private void CreatedFilterHandler(object sender, GalsaLin.Events.EventArgs<FilterDisplayItem> e)
        {
            // Compares the new chip's attribute and value text with the chips already shown. A
            // repeat is dropped before it touches _filter or the panel.
            foreach (FilterDisplayItem fdi in WpfHelper.FindVisualChildren<FilterDisplayItem>(WrapPanel_Filter))
            {
                if (fdi.TextBlock_FilterAtribute.Text.Equals(e.theArgument.TextBlock_FilterAtribute.Text)
                       && fdi.TextBlock_FilterValue.Text.Equals(e.theArgument.TextBlock_FilterValue.Text))
                {
                    return;
                }
            }
            // Either starts a new value set for the attribute or adds to the existing one;
            // HashSet.Add ignores a value already present.
            if (!_filter.TryGetValue(e.theArgument.TextBlock_FilterAtribute.Text, out HashSet<string> hl))
            {
                _filter.Add(e.theArgument.TextBlock_FilterAtribute.Text, new HashSet<string> { e.theArgument.TextBlock_FilterValue.Text });
            }
            else
            {
                hl.Add(e.theArgument.TextBlock_FilterValue.Text);
            }

            // Inserts before the panel's last child so that child stays at the end. The panel must
            // already hold at least one child, because Insert with index -1 throws.
            WrapPanel_Filter.Children.Insert(WrapPanel_Filter.Children.Count - 1, e.theArgument);
            e.theArgument.Remove += new EventHandler(RemoveFilterHandler);
            Border_ConfigureFilter.Visibility = Visibility.Collapsed;

            // Refresh re-runs Filter over every item against the updated _filter.
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource);
            view.Refresh();
        }
        #endregion ctor

        #region filtering Handler
        private void RemoveFilterHandler(object sender, EventArgs e)
        {
            // Unhooks and removes the chip and drops its value from _filter, removing the key when
            // its set becomes empty. It then hands the pair back to the configuration control and
            // refreshes.
            if (sender is FilterDisplayItem fdi)
            {
                // A new delegate for the same instance method compares equal, so this removes the
                // subscription added in CreatedFilterHandler.
                fdi.Remove -= new EventHandler(RemoveFilterHandler);
                WrapPanel_Filter.Children.Remove(fdi);
                if (_filter.TryGetValue(fdi.TextBlock_FilterAtribute.Text, out HashSet<string> hl))
                {
                    hl.Remove(fdi.TextBlock_FilterValue.Text);
                    if (hl.Count == 0)
                    {
                        _filter.Remove(fdi.TextBlock_FilterAtribute.Text);
                    }
                }
                GemaEaUFilterConfiguration_Object.AddValueToFiltertype(fdi.TextBlock_FilterAtribute.Text, fdi.TextBlock_FilterValue.Text);

                CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource);
                view.Refresh();
            }

        }

        private void Button_AddFilter_Click(object sender, RoutedEventArgs e)
        {
            // Resets the configuration control before the overlay is shown.
            GemaEaUFilterConfiguration_Object.Clear();
            Border_ConfigureFilter.Visibility = Visibility.Visible;
        }
        #endregion filtering Handler

        #region public
        /// <summary>
        /// ItemsSource must be set first, because the default view is looked up from it. Groups
        /// nest in the order added: Beneficiary, then Period within it, then Section.
        /// </summary>
        public void Init(IEnumerable<GemaEaUDisplayItem> sourceList)
        {
            Border_ConfigureFilter.Visibility = Visibility.Collapsed;
            ListView_Main.ItemsSource = sourceList;
            GemaEaUFilterConfiguration_Object.Init(sourceList);
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource);
            view.Filter = Filter;
            view.GroupDescriptions.Add(new PropertyGroupDescription("Beneficiary"));
            view.GroupDescriptions.Add(new PropertyGroupDescription("Period"));
            view.GroupDescriptions.Add(new PropertyGroupDescription("Section"));
        }

        private bool Filter(object item)
        {
            // Items that are not GemaEaUDisplayItem always pass. Each key in _filter must match,
            // or the item is rejected. For example, with Year {2020} and Role {A}, an item running
            // 2019 to 2020 with role A passes, and one with role B does not.
            if (item is GemaEaUDisplayItem gmdi)
            {
                foreach (string s in _filter.Keys)
                {
                    switch (s)
                    {
                        case "Beneficiary":
                            if (!_filter[s].Contains(gmdi.Beneficiary))
                            {
                                return false;
                            }
                            break;
                        case "Year":
                            // A Year filter matches when the Begin or End year equals a selected
                            // year string. Years strictly between them do not count, so an item
                            // with Begin 2019 and End 2021 fails a 2020 filter.
                            bool inYearFilter = false;
                            foreach (string y in _filter[s])
                                if (gmdi.Begin.Year.ToString().Equals(y) || gmdi.End.Year.ToString().Equals(y))
                                {
                                    inYearFilter = true;
                                    break;
                                }
                            if (!inYearFilter)
                            {
                                return false;
                            }
                            break;
                        case "Segment":
                            // Segment is compared through its ToString text, so filter values must
                            // be in that same form.
                            if (!_filter[s].Contains(gmdi.Segment.ToString()))
                            {
                                return false;
                            }
                            break;
                        case "Role":
                            if (!_filter[s].Contains(gmdi.Role))
                            {
                                return false;
                            }
                            break;
                        case "Filename":
                            if (!_filter[s].Contains(gmdi.Filename))
                            {
                                return false;
                            }
                            break;
                        case "ReportName":
                            if (!_filter[s].Contains(gmdi.ReportName))
                            {
                                return false;
                            }
                            break;
                        case "Work":
                            if (!_filter[s].Contains(gmdi.Work))
                            {
                                return false;
                            }
                            break;
                        default:
                            // An unrecognised key shows a message for each item checked and does
                            // not exclude the item.
                            MessageBox.Show("Unknown Filtertype [" + s + "].", "Internal error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            break;
                    }
                }
            }
            return true;
        }

        #endregion public

        #region GridViewSorting
        void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            // Padding headers (the filler area after the last column) are ignored.
            if (e.OriginalSource is GridViewColumnHeader headerClicked && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                // The header text is used as the sort property name, so it must match an item
                // property; the Works header maps to WorkCount.
                string propertyName = headerClicked.Content.ToString();

                if (propertyName.Equals("Works"))
                {
                    propertyName = "WorkCount";
                }

                ListSortDirection direction = ListSortDirection.Ascending;
                // Direction toggles from the last adorner, whichever column it was on. After an
                // ascending sort, the next click on any header sorts descending; after a
                // descending sort, the next click sorts ascending.
                if (_sortAdorner != null && _sortAdorner.Direction.Equals(ListSortDirection.Ascending))
                {
                    direction = ListSortDirection.Descending;
                }

                CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource);

                if (_sortAdorner != null)
                    AdornerLayer.GetAdornerLayer(headerClicked).Remove(_sortAdorner);
                // Clears any earlier sort so that only one column sorts at a time.
                view.SortDescriptions.Clear();
                _sortAdorner = new ListViewSortAdorner(headerClicked, direction);
                AdornerLayer.GetAdornerLayer(headerClicked).Add(_sortAdorner);
                view.SortDescriptions.Add(new SortDescription(propertyName, direction));
            }
        }
        #endregion GridViewSorting

        private void Border_ConfigureFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hides the filter overlay without creating a filter.
            Border_ConfigureFilter.Visibility = Visibility.Collapsed;
        }
    }
}
