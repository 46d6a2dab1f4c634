/*
 * Lists the kinds of log message for the concert-list import, each paired with user-facing text
 * through the Display attribute.
 */
using GalsaLin.Attributes;

namespace ConcertlistImporterExcelSimple
{
	public enum LogMessageType
    {
        [Display("Your data is inconsistent")]
        InconsistentData,
        [Display("Data format error")]
        FormatError,
        [Display("Data error")]
        DataError,
        [Display("Error reading excel sheet")]
        ExcelSheetError,
        [Display("Internal error")]
        InternalError,
        [Display("Directory structure error")]
        Structure,
        [Display("Countries outsider Germany not supported")]
        OutsideGemaTerritory,

        /// <summary>
        /// This is the only member without a Display attribute.
        /// </summary>
        notSet
    }
}
