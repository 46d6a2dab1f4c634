using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for DisplayShare.xaml
    /// </summary>
    public partial class DisplayShare : UserControl
    {
        public DisplayShare()
        {
            InitializeComponent();
        }

		/// <summary>
		/// Both overloads fill the same ListView, and NameConverter picks the name by item type.
		/// </summary>
		public void Init(IEnumerable<AuthorWorkRightShare> shares)
		{
			ListView_AuthorShare.ItemsSource = shares;
		}
		public void Init(IEnumerable<PublishingContractItem> shares)
		{
			ListView_AuthorShare.ItemsSource = shares;
		}
	}

	/// <summary>
	/// Value converter for the Name columns
	/// </summary>
	public class NameConverter : IValueConverter
	{
		/// <summary>
		/// This converter works on the determination for the name, either author or publisher.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value, or any type other than these two, shows "{error}" and does not throw.
			return (value is AuthorWorkRightShare ai) ? ai.Author.NameDisplay : ((value is PublishingContractItem pi) ? pi.Publisher.NameDisplay : "{error}");
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The binding is display-only, and converting back is not supported.
			throw new NotSupportedException();
		}
	}
}
