/*
 * Holds a name, street, postal code, city, country and type as strings for CSV handling through
 * CsvItem.
 */
using GalsaLin.CSV;
using System;

namespace ConcertlistImporterDefaultGUI.Model
{
    public class Address : CsvItem
    {
        /// <summary>
        /// The CsvFieldDescription indices run 0 to 5 in declaration order.
        /// </summary>
        [CsvFieldDescription(0)]
        public String Name { get; set; }
        [CsvFieldDescription(1)]
        public String Street { get; set; }
        [CsvFieldDescription(2)]
        public String Postalcode { get; set; }
        [CsvFieldDescription(3)]
        public String City { get; set; }
        [CsvFieldDescription(4)]
        public String Country { get; set; }
        [CsvFieldDescription(5)]
        public String Type { get; set; }
    }
}
