/*
 * Four concert properties as selectable values: date, artist, venue and organiser.
 */
namespace CheckGemaStatementsLib.Models.Enums;
public enum ConcertMergeProperty
{
    Date,
    Artist,
    Venue,
    Organiser
}
