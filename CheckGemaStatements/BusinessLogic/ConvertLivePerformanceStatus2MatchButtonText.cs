/*
 * Converts a ReportedLivePerformanceStatus into the caption of a per-performance button: "Match"
 * for the two states that still lack a fitting match, "Show" for the five others, and "ERROR"
 * otherwise.
 */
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
			// value must be non-null because GetType is called on it; any other type yields
			// "ERROR".
			if (value.GetType().Equals(typeof(ReportedLivePerformanceStatus)))
			{
				switch ((ReportedLivePerformanceStatus)value)
				{
					case ReportedLivePerformanceStatus.Ok:
					case ReportedLivePerformanceStatus.AlreadyCleared:
					case ReportedLivePerformanceStatus.ReadyToComplain:
					case ReportedLivePerformanceStatus.DontReport:
					case ReportedLivePerformanceStatus.ComplainCreated:
						return "Show";
					case ReportedLivePerformanceStatus.MatchRequired:
					case ReportedLivePerformanceStatus.NoFittingMatch:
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
