/*
 * Maps one complaint report row to CSV columns 0 to 7, set by the first attribute argument: four
 * text fields that identify the concert, then four integer counts of works.
 */
using GalsaLin.CSV;

namespace CheckGemaStatements.Models
{
    public class ComplainReportItem : CsvItem
    {
        [CsvFieldDescriptionAttribute(0, CsvFieldType.String)]
        public string Date { get; set; }
        [CsvFieldDescriptionAttribute(1, CsvFieldType.String)]
        public string Artist { get; set; }
        [CsvFieldDescriptionAttribute(2, CsvFieldType.String)]
        public string Eventname { get; set; }
        [CsvFieldDescriptionAttribute(3, CsvFieldType.String)]
        public string Venue { get; set; }
        /// <summary>
        /// Columns 4 to 7 are declared as Int fields, unlike the string columns before them,
        /// including Date.
        /// </summary>
        [CsvFieldDescriptionAttribute(4, CsvFieldType.Int)]
        public int WorksMatch { get; set; }
        [CsvFieldDescriptionAttribute(5, CsvFieldType.Int)]
        public int TooManyWorksFromGema { get; set; }
        [CsvFieldDescriptionAttribute(6, CsvFieldType.Int)]
        public int TooLessWorksFromGema { get; set; }
        [CsvFieldDescriptionAttribute(7, CsvFieldType.Int)]
        public int WorksComplained { get; set; }
    }
}
