/*
 * WPF value converter that turns an ArtistComplainStatus into a brush, looked up by key in the
 * application resources, so bindings can color artists by complaint state. ConvertBack is not
 * supported and throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using CheckGemaStatements.Models.Enums;

namespace CheckGemaStatements.BusinessLogic
{
	public class ConvertArtistStatus2SolidColorBrush : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// GetType is called on value, so value must not be null; a value of any other type
			// skips the switch and gets the black default.
			if (value.GetType().Equals(typeof(ArtistComplainStatus)))
			{
				switch ((ArtistComplainStatus) value)
				{
				case ArtistComplainStatus.NotNecessary:
					// The as cast yields null when the resource under this key is not a
					// SolidColorBrush.
					return System.Windows.Application.Current.FindResource("SolidColorBrush_Ok") as SolidColorBrush;
				case ArtistComplainStatus.Ready2Complain:
					return System.Windows.Application.Current.FindResource("SolidColorBrush_ReadyToComplain") as SolidColorBrush;
				case ArtistComplainStatus.ConcertMatchRequired:
					return System.Windows.Application.Current.FindResource("SolidColorBrush_MatchRequired") as SolidColorBrush;
				case ArtistComplainStatus.ComplainCreated:
					return System.Windows.Application.Current.FindResource("SolidColorBrush_ComplainCreated") as SolidColorBrush;
				}
			}
			// Reached for non-enum input and for numeric enum values outside the four named cases.
			return new SolidColorBrush(Colors.Black);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
