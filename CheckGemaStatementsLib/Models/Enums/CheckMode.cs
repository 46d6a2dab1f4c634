namespace CheckGemaStatementsLib.Models.Enums;

/// <summary>
/// specifies the way the checker is going to work
/// </summary>
public enum CheckMode
{
    CheckModeAuthor,
    CheckModePublisher,
    CheckAll,
    /// <summary>
    /// notSet marks a check mode that was not chosen yet.
    /// </summary>
    notSet
}
