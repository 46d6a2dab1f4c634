/*
 * Shows GemaEaAuslandDisplayItem rows in a grouped list view that the user can filter and sort.
 * Init binds the items, installs Filter on the default collection view and groups by Licensor,
 * Period and Land. It must run before filters are added, because the handlers refresh that view.
 * Filters arrive from the embedded configuration control as FilterDisplayItem chips and are stored
 * in _filter by attribute name. They leave through each chip's Remove event, which hands the value
 * back to the configuration control. A header click replaces the sort with one on that column and
 * moves the arrow adorner.
 */
using GalsaLin.Events;
using GalsaLin.WPF;
using GemaStatementParser.Model;
using BelnoLin;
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
    public partial class GemaEaAuslandDisplay : UserControl
    {

        /// <summary>
        /// Maps an attribute name to its accepted values. Filter treats values of one attribute as
        /// alternatives, and different attributes as conditions that must all hold. Empty sets are
        /// dropped, so every key present has at least one value.
        /// </summary>
        private Dictionary<string, HashSet<string>> _filter;
        /// <summary>
        /// Adorner on the most recently sorted header; its direction also decides the next sort
        /// direction.
        /// </summary>
        private ListViewSortAdorner _sortAdorner;

        public GemaEaAuslandDisplay()
        {
            InitializeComponent();

            _filter = new Dictionary<string, HashSet<string>>();

            this.GemaEaUFilterConfiguration_Object.CreatedFilter += new EventHandler<EventArgs<FilterDisplayItem>>(CreatedFilterHandler);
        }

        private void CreatedFilterHandler(object sender, EventArgs<FilterDisplayItem> e)
        {
            /* e contains Filter to add as .theArgument */

            // First check if filter already exists
            foreach( var displayItem in this.WrapPanel_Filter.FindVisualChildren<FilterDisplayItem>())
            {
                // A chip with the same attribute and value text is already shown, so the new chip
                // is neither inserted nor subscribed.
                if (displayItem.TextBlock_FilterAtribute.Text.Equals(e.theArgument.TextBlock_FilterAtribute.Text) &&
                    displayItem.TextBlock_FilterValue.Text.Equals(e.theArgument.TextBlock_FilterValue.Text))
                {
                    return;
                }
            }

            // Creates the value set the first time an attribute is used; a repeated value is
            // ignored by HashSet.Add.
            if (!_filter.TryGetValue(e.theArgument.TextBlock_FilterAtribute.Text, out var set))
                _filter.Add(e.theArgument.TextBlock_FilterAtribute.Text, new HashSet<string>() { e.theArgument.TextBlock_FilterValue.Text });
            else
                set.Add(e.theArgument.TextBlock_FilterValue.Text);

            // Inserting at Count - 1 keeps the panel's last child in the final position, so chips
            // always appear before it.
            this.WrapPanel_Filter.Children.Insert(this.WrapPanel_Filter.Children.Count - 1, e.theArgument);
            e.theArgument.Remove += new EventHandler(RemoveFilterHandler);

            this.Border_ConfigureFilter.Visibility = Visibility.Hidden;

            // Refresh re-runs Filter over every item so the new condition takes effect. This
            // depends on Init having bound ItemsSource.
            var collectionView = (CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(this.ListView_Main.ItemsSource);
            collectionView.Refresh();
        }

        private void RemoveFilterHandler(object sender, EventArgs e)
        {
            if( sender is FilterDisplayItem filter)
            {
                // Pairs with the subscription in CreatedFilterHandler, so a removed chip no longer
                // calls back into this control.
                filter.Remove -= new EventHandler(RemoveFilterHandler);
                this.WrapPanel_Filter.Children.Remove(filter);

                if( this._filter.TryGetValue(filter.TextBlock_FilterAtribute.Text, out var set))
                {
                    set.Remove(filter.TextBlock_FilterValue.Text);
                    if(set.Count == 0)
                        this._filter.Remove(filter.TextBlock_FilterAtribute.Text);
                }

                // Returns the value to the configuration control under the same attribute name.
                this.GemaEaUFilterConfiguration_Object.AddValueToFiltertype(filter.TextBlock_FilterAtribute.Text, filter.TextBlock_FilterValue.Text);

                var collectionView = (CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(this.ListView_Main.ItemsSource);
                collectionView.Refresh();
            }
        }

        private void Button_AddFilter_Click(object sender, RoutedEventArgs e)
        {
            // Resets the configuration control through Clear before showing it for a new filter.
            this.GemaEaUFilterConfiguration_Object.Clear();
            this.Border_ConfigureFilter.Visibility = Visibility.Visible;
        }

        public void Init(IEnumerable<GemaEaAuslandDisplayItem> sourceList)
        {
            this.Border_ConfigureFilter.Visibility = Visibility.Hidden;

            this.ListView_Main.ItemsSource = sourceList;
            this.GemaEaUFilterConfiguration_Object.Init(sourceList);
            var collectionView = (CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(this.ListView_Main.ItemsSource);
            // Filter runs for every item on each Refresh. The groups nest Licensor, then Period,
            // then Land, using those property names on the items.
            collectionView.Filter = Filter;
            collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Licensor"));
            collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Period"));
            collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Land"));
        }

        private bool Filter(object item)
        {
            // Items of other types pass, and with no filters the loop does nothing, so every item
            // passes.
            if(item is GemaEaAuslandDisplayItem displayItem)
            {
                foreach( var key in _filter.Keys)
                {
                    switch (key)
                    {
                        // Beneficiary filter values are compared with the Licensor property.
                        case "Beneficiary":
                            if (!_filter[key].Contains(displayItem.Licensor))
                                return false;
                            break;
                        // A Year value matches when it equals, as text, the year of Begin or of
                        // End, so an item spanning two calendar years matches a filter on either
                        // year.
                        case "Year":
                            bool yearFilterValueFound = false;
                            foreach (var v in _filter[key]){
                                if (displayItem.Begin.Year.ToString().Equals(v) || displayItem.End.Year.ToString().Equals(v))
                                {
                                    yearFilterValueFound = true;
                                    break;
                                }
                            }
                            if (!yearFilterValueFound)
                                return false;
                            break;
                        case "Role":
                            if (!_filter[key].Contains(displayItem.Role))
                                return false;
                            break;
                        case "Filename":
                            if (!_filter[key].Contains(displayItem.Filename))
                                return false;
                            break;
                        case "ReportName":
                            if (!_filter[key].Contains(displayItem.ReportName))
                                return false;
                            break;
                        case "Work":
                            if (!_filter[key].Contains(displayItem.Work))
                                return false;
                            break;
                        // An unrecognised key shows an error box but does not exclude the item.
                        // Because Filter runs per item, the box can appear once for each item
                        // during a refresh.
                        default:
                            MessageBox.Show("Unknown Filtertype [" + key + "].", "Internal error", MessageBoxButton.OK, MessageBoxImage.Error);
                            break;
                    }
                }
            }
            return true;
        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            // Clicks on the padding header, the filler past the last column, are ignored.
            if (e.OriginalSource is GridViewColumnHeader headerClicked && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {

                // The header text is used as the sort property name; only "Works" is mapped, to
                // WorkCount.
                string header = headerClicked.Content.ToString();
                if (header.Equals("Works"))
                    header = "WorkCount";
                ListSortDirection direction = ListSortDirection.Ascending;

                // if the previous sort was ascending, invert listsortdirection
                if (this._sortAdorner != null)
                {
                    // The direction depends only on the previous adorner, not on which column it
                    // was on. After an ascending sort, any header click sorts descending;
                    // otherwise it sorts ascending.
                    if (_sortAdorner.Direction.Equals(ListSortDirection.Ascending))
                        direction = ListSortDirection.Descending;
                }

                var view = (CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(ListView_Main.ItemsSource);

                // Add adorner
                if (_sortAdorner != null)
                    AdornerLayer.GetAdornerLayer(headerClicked).Remove(_sortAdorner);

                // Clearing first leaves a single sort description, so the list is sorted on one
                // column at a time.
                view.SortDescriptions.Clear();
                _sortAdorner = new ListViewSortAdorner(headerClicked, direction);
                AdornerLayer.GetAdornerLayer(headerClicked).Add(_sortAdorner);

                view.SortDescriptions.Add(new SortDescription(header, direction));
            }


        }

        private void Border_ConfigureFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the configuration border hides it without adding a filter.
            this.Border_ConfigureFilter.Visibility = Visibility.Hidden;
        }
    }
}
