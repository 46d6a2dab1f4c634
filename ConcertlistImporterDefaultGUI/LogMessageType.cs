/*
 * Lists five kinds of log message, each paired with a Display attribute text; the two mandatory
 * members mirror the two plain ones, and DataError covers data content.
 */
using GalsaLin.Attributes;

namespace ConcertlistImporterDefaultGUI
{
    public enum LogMessageType
    {
        [Display("Mandatory entry missing")]
        MandatoryEntryMissing
            ,
        /// <summary>
        /// The NotAColumnName members differ from the Missing ones in that an entry exists but its
        /// text is rejected.
        /// </summary>
        [Display("Mandatory entry wrong (not an excel column name)")]
        MandatoryEntryNotAColumnName
            ,
        [Display("Entry missing")]
        EntryMissing
            ,
        [Display("Wrong entry (not an excel column name)")]
        EntryNotAColumnName
            ,
        [Display("The data doesn't meet the expectations")]
        DataError
    }
}
