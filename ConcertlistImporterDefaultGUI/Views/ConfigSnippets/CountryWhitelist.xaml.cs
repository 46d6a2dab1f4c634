/*
 * Keeps an editable list of distinct, non-blank country names that is shown in a list view. A
 * caller fills the list with Init and reads it back with GetStringList. Between those calls, the
 * add and remove buttons edit the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI.Views.ConfigSnippets
{
    /// <summary>
    /// Interaction logic for CountryWhitelist.xaml
    /// </summary>
    public partial class CountryWhitelist : UserControl
    {
        /// <summary>
        /// The list view is bound to this exact instance in the constructor, so the field must keep
        /// that instance; assigning a new collection would leave the view showing the old one.
        /// </summary>
        private ObservableCollection<string> _strings;
        public CountryWhitelist()
        {
            InitializeComponent();
            _strings = new ObservableCollection<string>();
            ListView_Countries.ItemsSource = _strings;
        }

        public void Init(IEnumerable<string> items)
        {
            // Clearing first makes a repeat call replace the list instead of appending; duplicates
            // in items are kept, unlike with the add button.
            _strings.Clear();
            foreach(string str in items)
                _strings.Add(str);
        }

        public IEnumerable<string> GetStringList()
        {
            // Items are yielded lazily from the live collection, so the caller sees the list as it
            // is when enumeration runs.
            foreach(string item in _strings)
                yield return item;
        }

        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            // The text is checked and stored exactly as typed, untrimmed and case-sensitive, so
            // "France" and "France " count as different entries.
            if (!string.IsNullOrWhiteSpace(TextBox_CountryName.Text))
                if(!_strings.Contains(TextBox_CountryName.Text))
                    _strings.Add(TextBox_CountryName.Text);
        }

        private void Button_Remove_Country_Click(object sender, RoutedEventArgs e)
        {
            // Each row's remove button takes its row's string as DataContext; Remove deletes the
            // first equal entry.
            _strings.Remove((sender as Button).DataContext as string);
        }
    }
}
