/*
 * Maps one CSV row for a concert whose works were all accounted: date, artist, event name and
 * venue as text in columns 0 to 3, and the number of works as an integer in column 4.
 */
using GalsaLin.CSV;

namespace CheckGemaStatements.Models
{
    public class FullyAccountedListItem : CsvItem
    {
        [CsvFieldDescriptionAttribute(0, CsvFieldType.String)]
        public string Date { get; set; }
        [CsvFieldDescriptionAttribute(1, CsvFieldType.String)]
        public string Artist { get; set; }
        [CsvFieldDescriptionAttribute(2, CsvFieldType.String)]
        public string Eventname { get; set; }
        [CsvFieldDescriptionAttribute(3, CsvFieldType.String)]
        public string Venue { get; set; }
        [CsvFieldDescriptionAttribute(4, CsvFieldType.Int)]
        public int WorksCount { get; set; }
    }
}
