using System;
using System.Globalization;
using System.Windows.Data;
using CheckGemaStatementsLib.Models.Enums;

namespace CheckGemaStatements.BusinessLogic
{
	public class ConvertLivePerformanceStatus2MatchButtonText : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value.GetType().Equals(typeof(ReportedLivePerformanceStatus)))
			{
				switch ((ReportedLivePerformanceStatus)value)
				{
					case ReportedLivePerformanceStatus.Valid:
					case ReportedLivePerformanceStatus.SingleChecked:
					case ReportedLivePerformanceStatus.Problematic:
					case ReportedLivePerformanceStatus.OverlappedChecked:
					case ReportedLivePerformanceStatus.Overlapped:
					case ReportedLivePerformanceStatus.ComplainComplete:
						return "Show";
					case ReportedLivePerformanceStatus.EventMatchRequired:
					case ReportedLivePerformanceStatus.NewlyCreatedEventEdited:
						return "Match";
				}
			}
			return "ERROR";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
