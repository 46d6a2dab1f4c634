/*
 * Defines one row of the foreign-country CSV export. ExportForeignCountries fills these properties
 * and passes the list to CsvParser.Write. Each property's CsvFieldDescription sets its column
 * position through the first argument.
 */
using GalsaLin.CSV;


/// <summary>
/// This class represents one item in the output CSV file
/// Please attribute all properties by CsvFieldDescriptionAttribute and give them a consecutive field number in the first parameter
/// </summary>
namespace CheckGemaStatements.BusinessLogic
{
    /// <summary>
    /// Columns run from 0 to 13 without gaps. A new property takes the next free number, and
    /// renumbering changes the column order of the written file.
    /// </summary>
    class ExportForeignCountriesItem : CsvItem
    {
        /// <summary>
        /// This holds the event's Begin.OriginalValue as text, not a parsed date.
        /// </summary>
        [CsvFieldDescription(0, CsvFieldType.ParsableString, 0)]
        public string Date { set; get; }

        [CsvFieldDescription(1, CsvFieldType.ParsableString, 0)]
        public string StartTime { set; get; }
        [CsvFieldDescription(2, CsvFieldType.ParsableString, 0)]
        public string EventName { set; get; }
        [CsvFieldDescription(3, CsvFieldType.ParsableString, 0)]
        public string Venue { set; get; }
        [CsvFieldDescription(4, CsvFieldType.ParsableString, 0)]
        public string Organiser { set; get; }
        [CsvFieldDescription(5, CsvFieldType.ParsableString, 0)]
        public string Artist { set; get; }
        [CsvFieldDescription(6, CsvFieldType.ParsableString, 0)]
        public string Bandleader { set; get; }
        [CsvFieldDescription(7, CsvFieldType.ParsableString, 0)]
        public string GemaNr { set; get; }
        [CsvFieldDescription(8, CsvFieldType.ParsableString, 0)]
        public string Songtitle { set; get; }

        [CsvFieldDescription(9, CsvFieldType.ParsableString, 0)]
        public string Composer { set; get; }

        [CsvFieldDescription(10, CsvFieldType.ParsableString, 0)]
        public string Arranger { set; get; }

        [CsvFieldDescription(11, CsvFieldType.ParsableString, 0)]
        public string Publisher { set; get; }
        /// <summary>
        /// This is the only integer column, and the export always sets it to 1.
        /// </summary>
        [CsvFieldDescription(12, CsvFieldType.ParsableInt, 0)]
        public int NumberOfPerformances { set; get; }
        [CsvFieldDescription(13, CsvFieldType.ParsableString, 0)]
        public string Country { set; get; }
    }
}
