/*
 * Offers the distinct venue countries of all live music events as a checklist, plus a CSV target
 * file. The export itself is left to whoever handles DoExport. Init fills the list. Create Report
 * sends the file name and the checked countries, then clears the form for the next export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GalsaLin;
using GalsaLin.Events;
using BelnoLin;
using BelnoLin.Classes;
using GemaStatementParser;
using Microsoft.Win32;

namespace CheckGemaStatements.Views
{
	/// <summary>
	/// Interaction logic for ExportForeignReportedShows.xaml
	/// </summary>
	public partial class ExportForeignReportedShows : UserControl
	{
		/// <summary>
		/// The key is the chosen file path and the value is the set of checked country names, which
		/// may be empty.
		/// </summary>
		internal event EventHandler<EventArgs<KeyValuePair<string, HashSet<string>>>> DoExport;
		internal event EventHandler Canceled;

		/// <summary>
		/// Row model for the country list. Its plain properties send no change notifications.
		/// </summary>
		private class CountrySelectorDisplayItem
		{
			public bool IsSelected { get; set; }
			public string CountryName { get; set; }
		}

		public ExportForeignReportedShows()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Countries are compared case-insensitively through the LINQ Contains, so the first
		/// spelling seen is the one kept. Events without a venue, address or non-blank country are
		/// skipped.
		/// </summary>
		internal void Init(ItemBaseDatastore dataLivePerformances)
		{
			HashSet<string> countryNames = new HashSet<string>();
			foreach (LiveMusicEvent liveMusicEvent in dataLivePerformances.Get<LiveMusicEvent>())
			{
				string country = liveMusicEvent?.Venue?.Address?.Country;
				if (!string.IsNullOrWhiteSpace(country))
					if (!countryNames.Contains(country, StringComparer.OrdinalIgnoreCase))
						countryNames.Add(country);
			}

			List<CountrySelectorDisplayItem> countrySelectorDisplayItems = new List<CountrySelectorDisplayItem> ();
			foreach (var country in countryNames)
				countrySelectorDisplayItems.Add(new CountrySelectorDisplayItem() { CountryName = country, IsSelected = false });
			this.ListView_Countries.ItemsSource = countrySelectorDisplayItems;
        }

		private void Button_SetFilename_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
			saveFileDialog.Filter = "csv-Files (*.csv)|*.csv";
			if (saveFileDialog.ShowDialog() == true)
				this.TextBox_Filename.Text = saveFileDialog.FileName;
		}

		private void Button_CreateReport_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(this.TextBox_Filename.Text))
			{
				MessageBox.Show("Create filename for your data using the [...]-Button");
			}
			else
			{
				HashSet<string> countries = new HashSet<string>();
				// Collects the checked rows; this relies on ItemsSource still being the list that
				// Init set.
				foreach (CountrySelectorDisplayItem countrySelectorDisplayItem in this.ListView_Countries.ItemsSource as List<CountrySelectorDisplayItem>)
					if (countrySelectorDisplayItem.IsSelected)
						countries.Add(countrySelectorDisplayItem.CountryName);

				// The confirmation below appears once the handlers return, whatever they did with
				// the data.
				DoExport?.Invoke(this, new EventArgs<KeyValuePair<string, HashSet<string>>>(new KeyValuePair<string, HashSet<string>>(this.TextBox_Filename.Text, countries)));

				MessageBox.Show($"Foreign shows exported to file [{this.TextBox_Filename.Text}].");

				// reset data
				foreach (CountrySelectorDisplayItem countrySelectorDisplayItem in this.ListView_Countries.ItemsSource as List<CountrySelectorDisplayItem>)
					countrySelectorDisplayItem.IsSelected = false;
				// A refresh is needed for the unchecked boxes to show, because the rows raise no
				// change events.
				this.ListView_Countries.Items.Refresh();
				this.TextBox_Filename.Text = string.Empty;
			}
		}

		private void Button_Canceled_Click(object sender, RoutedEventArgs e)
		{
			Canceled?.Invoke(this, new EventArgs());
		}
	}
}
