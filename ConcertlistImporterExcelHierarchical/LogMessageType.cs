/*
 * Sorts importer log messages into kinds. Where a member has one, a DescriptionAttribute gives the
 * text shown to the user.
 */
using System.ComponentModel;
using GalsaLin.Attributes;

namespace ConcertlistImporterExcelHierarchical {
    enum LogMessageType {
        [Description("There are inconsistencies in your data, which might be caused by typos or different spellings")]
        InconsistentCity,
        [Description("Data format error")]
        FormatError,
        [Description("Data error")]
        DataError,
        [Description("Error reading excel sheet")]
        ExcelSheetError,
        [Description("Internal error")]
        InternalError,
        [Description("Directory structure error")]
        Structure,
        [Description("Successfully imported concert list file")]
        ImportSuccessfull,
        [Description("File read error")]
        FileReadError,
        /// <summary>
        /// notSet and the three members after it have no Description attribute, so a lookup of
        /// their description text finds none.
        /// </summary>
        notSet,
        InconsistentStreet,
        InconsistentPostalcode,
        StartTimeFormat,
    }
}
