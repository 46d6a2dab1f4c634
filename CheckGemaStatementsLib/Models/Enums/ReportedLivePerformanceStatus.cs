/*
 * Status values for a reported live performance, each carrying a System.ComponentModel Description
 * with its display text; notSet marks an unassigned status.
 */
using System.ComponentModel;

namespace CheckGemaStatementsLib.Models.Enums;

public enum ReportedLivePerformanceStatus
{
    [Description("Already Cleared")] AlreadyCleared,
    [Description("Don't report!")] DontReport,
    [Description("Match required")] MatchRequired,
    [Description("No Fitting Match")] NoFittingMatch,
    [Description("Ready to complain")] ReadyToComplain,
    [Description("Ok")] Ok,
    [Description("Complain Created")] ComplainCreated,

    [Description("==NOT-SET==")] notSet
}
