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
			if (value.GetType().Equals(typeof(ReportedLivePerformanceStatus)))
			{
				switch ((ReportedLivePerformanceStatus)value)
				{
					case ReportedLivePerformanceStatus.Valid:
					case ReportedLivePerformanceStatus.SingleChecked:
					case ReportedLivePerformanceStatus.OverlappedChecked:
						return System.Windows.Application.Current.FindResource("SolidColorBrush_Ok") as SolidColorBrush;

					case ReportedLivePerformanceStatus.Problematic:
					case ReportedLivePerformanceStatus.Overlapped:
						return System.Windows.Application.Current.FindResource("SolidColorBrush_ReadyToComplain") as SolidColorBrush;

					case ReportedLivePerformanceStatus.EventMatchRequired:
						return System.Windows.Application.Current.FindResource("SolidColorBrush_MatchRequired") as SolidColorBrush;

					case ReportedLivePerformanceStatus.ComplainComplete:
						return System.Windows.Application.Current.FindResource("SolidColorBrush_ComplainCreated") as SolidColorBrush;
				}
			}
			return new SolidColorBrush(Colors.Black);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
