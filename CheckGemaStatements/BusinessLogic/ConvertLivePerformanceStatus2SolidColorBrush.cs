/*
 * Maps a ReportedLivePerformanceStatus to a brush from the application resources, using the same
 * four brush keys as the artist status converter. Ok, AlreadyCleared and DontReport share the ok
 * brush, and NoFittingMatch is colored like ReadyToComplain rather than like MatchRequired.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using CheckGemaStatementsLib.Models.Enums;

namespace CheckGemaStatements.BusinessLogic
{
	public class ConvertLivePerformanceStatus2SolidColorBrush : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// GetType is called on value, so null input throws; a value of another type falls
			// through to the black brush.
			if (value.GetType().Equals(typeof(ReportedLivePerformanceStatus)))
			{
				switch ((ReportedLivePerformanceStatus)value)
				{
					case ReportedLivePerformanceStatus.Ok:
					case ReportedLivePerformanceStatus.AlreadyCleared:
					case ReportedLivePerformanceStatus.DontReport:
						// The as cast gives null if the resource is not a SolidColorBrush.
						return System.Windows.Application.Current.FindResource("SolidColorBrush_Ok") as SolidColorBrush;

					case ReportedLivePerformanceStatus.ReadyToComplain:
					case ReportedLivePerformanceStatus.NoFittingMatch:
						return System.Windows.Application.Current.FindResource("SolidColorBrush_ReadyToComplain") as SolidColorBrush;

					case ReportedLivePerformanceStatus.MatchRequired:
						return System.Windows.Application.Current.FindResource("SolidColorBrush_MatchRequired") as SolidColorBrush;

					case ReportedLivePerformanceStatus.ComplainCreated:
						return System.Windows.Application.Current.FindResource("SolidColorBrush_ComplainCreated") as SolidColorBrush;
				}
			}
			// Default for other types and for enum values not named above.
			return new SolidColorBrush(Colors.Black);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
