/*
 * Builds filters for two kinds of statement items. Init collects the distinct values of each
 * filterable property into a cache keyed by property name. Hovering a property border highlights
 * it and fills the value list from that cache, and the search box narrows the list. Picking a
 * value creates a FilterDisplayItem, takes the value out of the cache and raises CreatedFilter;
 * AddValueToFiltertype puts a value back. Init has to run before any border is hovered, because
 * the cache is created there.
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
using System.Windows.Input;
using System.Windows.Media;

namespace GemaStatementParser.Views
{
    /// <summary>
    /// Interaktionslogik für GemaEaUFilterConfiguration.xaml
    /// </summary>
    public partial class GemaEaUFilterConfiguration : UserControl
    {
        #region propertie(s)
        /// <summary>
        /// _inactiveBrush comes from the XAML background of the property borders; _activeBrush
        /// marks the one border currently chosen, and SelectionChanged finds the chosen border by
        /// comparing against it.
        /// </summary>
        SolidColorBrush _inactiveBrush;
        SolidColorBrush _activeBrush;

        /// <summary>
        /// Maps a property name (a border name without its seven-character prefix) to the distinct
        /// values still offered for that property.
        /// </summary>
        Dictionary<string, HashSet<string>> _filterValueCache;
        #endregion

        #region constructor(s)
        public GemaEaUFilterConfiguration()
        {
            InitializeComponent();

            // Stays null if the XAML background is not a SolidColorBrush.
            _inactiveBrush = Border_Beneficiary.Background as SolidColorBrush;
            _activeBrush = new SolidColorBrush(Color.FromRgb(185, 185, 185));
        }
        #endregion

        #region event(s)
        /// <summary>
        /// Raised with a new FilterDisplayItem that holds the chosen property name and value.
        /// </summary>
        public event EventHandler<EventArgs<FilterDisplayItem>> CreatedFilter;
        #endregion

        #region methode(s)
        /// <summary>
        /// Predicate for the value list's collection view. Everything passes while the search box
        /// is blank; otherwise an item passes when its text contains the box text, ignoring case,
        /// so "beat" lets "Beatles" through. A null item is compared as empty text.
        /// </summary>
        public bool Filter(object item)
        {
            var itemText = item?.ToString() ?? string.Empty;

            if (String.IsNullOrWhiteSpace(TextBox_Filter.Text))
                return true;
            else if (itemText.IndexOf(TextBox_Filter.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
            else
                return false;
        }

        private void ListBox_ValueList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Acts only when the mouse has just come directly over the border (NewValue true); leaving
        /// the border keeps the highlight and the list.
        /// </summary>
        private void Border_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Border border)
                if (e.NewValue is bool value)
                    if (value)
                    {
                        HighlightProperty(border);
                        InitFilterList(border);
                    }
        }

        private void HighlightProperty(Border border)
        {
            // Resets every sibling border, so only one border carries the active brush at a time.
            foreach (Border sibling in border.FindSiblings<Border>(false))
                sibling.Background = _inactiveBrush;
            border.Background = _activeBrush;
        }

        private void InitFilterList(Border border)
        {
            TextBox_Filter.Text = string.Empty;
            ListBox_ValueList.ItemsSource = null;

            // Border names start with the seven characters "Border_", so Border_Beneficiary looks
            // up the key "Beneficiary"; the values are shown sorted.
            if (_filterValueCache.TryGetValue(border.Name.Substring(7), out HashSet<string> values))
                ListBox_ValueList.ItemsSource = values.OrderBy(x => x);
            else
                MessageBox.Show("No Cache for Filtertype [" + border.Name.Substring(7) + "].", "Internal error", MessageBoxButton.OK, MessageBoxImage.Stop);

            // Attaches Filter to the default view; when no cache entry was found the source is
            // null, no view comes back and there is nothing to filter.
            ICollectionView view = CollectionViewSource.GetDefaultView(ListBox_ValueList.ItemsSource);
            if (view == null) return;
            view.Filter = Filter;
        }

        private void TextBox_Filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-runs Filter over the current list on every change of the search text.
            ICollectionView view = CollectionViewSource.GetDefaultView(ListBox_ValueList?.ItemsSource);
            if (view == null) return;
            view.Refresh();
        }

        /// <summary>
        /// Resets the search text, the list and every highlight, but keeps the value cache.
        /// </summary>
        internal void Clear()
        {
            TextBox_Filter.Text = string.Empty;
            ListBox_ValueList.ItemsSource = null;

            foreach (var x in Grid_FilterTypes.FindVisualChildren<Border>())
                x.Background = _inactiveBrush;
        }

        internal void Init(IEnumerable<GemaEaUDisplayItem> sourceList)
        {
            // Rebuilds the cache from scratch; each set is registered first and filled afterwards
            // through the same reference.
            _filterValueCache = new Dictionary<string, HashSet<string>>();

            var reportNameList = new HashSet<string>();
            var yearList = new HashSet<string>();
            var beneficiaryList = new HashSet<string>();
            var workList = new HashSet<string>();
            var segmentList = new HashSet<string>();
            var roleList = new HashSet<string>();
            var filenameList = new HashSet<string>();

            _filterValueCache.Add("ReportName", reportNameList);
            _filterValueCache.Add("Year", yearList);
            _filterValueCache.Add("Beneficiary", beneficiaryList);
            _filterValueCache.Add("Work", workList);
            _filterValueCache.Add("Segment", segmentList);
            _filterValueCache.Add("Role", roleList);
            _filterValueCache.Add("Filename", filenameList);


            foreach (var statement in sourceList)
            {
                reportNameList.Add(statement.ReportName);
                // Both the begin and end years are added, so a period that crosses a year boundary
                // offers both years.
                yearList.Add(statement.Begin.Year.ToString());
                yearList.Add(statement.End.Year.ToString());
                beneficiaryList.Add(statement.Beneficiary);
                workList.Add(statement.Work);
                segmentList.Add(statement.Segment.ToString());
                roleList.Add(statement.Role);
                filenameList.Add(statement.Filename);
            }
        }

        /// <summary>
        /// Uses the same keys as the other overload, so the same borders work for these items.
        /// </summary>
        internal void Init(IEnumerable<GemaEaAuslandDisplayItem> sourceList)
        {
            _filterValueCache = new Dictionary<string, HashSet<string>>();

            var reportNameList = new HashSet<string>();
            var yearList = new HashSet<string>();
            var beneficiaryList = new HashSet<string>();
            var workList = new HashSet<string>();
            var roleList = new HashSet<string>();
            var filenameList = new HashSet<string>();

            _filterValueCache.Add("ReportName", reportNameList);
            _filterValueCache.Add("Year", yearList);
            _filterValueCache.Add("Beneficiary", beneficiaryList);
            _filterValueCache.Add("Work", workList);
            // Segment gets an empty set, so hovering its border shows an empty list instead of the
            // missing-cache message.
            _filterValueCache.Add("Segment", new HashSet<string>());
            _filterValueCache.Add("Role", roleList);
            _filterValueCache.Add("Filename", filenameList);

            foreach (var statement in sourceList)
            {
                reportNameList.Add(statement.ReportName);
                yearList.Add(statement.Begin.Year.ToString());
                yearList.Add(statement.End.Year.ToString());
                // The licensor is stored under the Beneficiary key.
                beneficiaryList.Add(statement.Licensor);
                workList.Add(statement.Work);
                roleList.Add(statement.Role);
                filenameList.Add(statement.Filename);
            }
        }

        private void ListBox_ValueList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListBox_ValueList.SelectedItem == null) return;

            var tmpFilter = new FilterDisplayItem();
            // The chosen property is the border that currently carries the active brush set by
            // HighlightProperty.
            foreach (var x in Grid_FilterTypes.FindVisualChildren<Border>())
                if (x.Background.Equals(_activeBrush))
                {
                    tmpFilter.TextBlock_FilterAtribute.Text = x.Name.Substring(7);
                    break;
                }
            tmpFilter.TextBlock_FilterValue.Text = ListBox_ValueList.SelectedItem.ToString();

            // Removing the chosen value stops it from being offered twice; AddValueToFiltertype
            // can return it.
            if (_filterValueCache.TryGetValue(tmpFilter.TextBlock_FilterAtribute.Text, out HashSet<string> valuesList))
                valuesList.Remove(tmpFilter.TextBlock_FilterValue.Text);

            CreatedFilter?.Invoke(this, new EventArgs<FilterDisplayItem>(tmpFilter));
        }

        /// <summary>
        /// Unknown types are ignored, and adding a value already present has no effect.
        /// </summary>
        public void AddValueToFiltertype(string type, string value)
        {
            if (_filterValueCache.TryGetValue(type, out HashSet<string> valueSet))
                valueSet.Add(value);
        }

        /// <summary>
        /// Marks the mouse-up as handled so it does not bubble to the elements that contain this
        /// control.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion
    }
}
