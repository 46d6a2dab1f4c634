/*
 * One CSV row of complaint history: the artist, when the complaint was created, how many works it
 * covered and the file path, in columns 0 to 3.
 */
using System;
using GalsaLin.CSV;

namespace CheckGemaStatements.Models
{
    public class ComplaintHistoryItem : CsvItem
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ComplaintHistoryItem"/> class.
        /// </summary>
        public ComplaintHistoryItem()
        {
        }



        [CsvFieldDescriptionAttribute(0, CsvFieldType.String)]
        public string ArtistName { get; set; }

        /// <summary>
        /// Column 1 is declared as a DateTime field, unlike the text dates in the report rows.
        /// </summary>
        [CsvFieldDescriptionAttribute(1, CsvFieldType.DateTime)]
        public DateTime ComplaintCreationTimestamp { get; set; }

        [CsvFieldDescriptionAttribute(2, CsvFieldType.Int)]
        public int NumberOfComplainedWorks { get; set; }


        [CsvFieldDescriptionAttribute(3, CsvFieldType.String)]
        public string FilePath { get; set; }
    }
}
