namespace CheckGemaStatementsLib.Models.Enums;

/// <summary>
/// The outcome of a check
/// </summary>
public enum CheckerResult
{
    Ok,
    WorksMissing,
    EventMissing,
    /// <summary>
    /// notSet marks a check that has no outcome yet.
    /// </summary>
    notSet
}
