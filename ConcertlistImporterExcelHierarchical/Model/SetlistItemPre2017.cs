/*
 * One row of the eight-column semicolon setlist format. Unlike the 2020 format, composer and
 * arranger each come straight from a single column, so every interface property maps directly to a
 * parsed value.
 */
using System;
using System.Collections.Generic;
using GalsaLin.CSV;
using GalsaLin.Logging;

namespace ConcertlistImporterExcelHierarchical.Model{
    public class SetlistItemPre2017 : CsvItem, ISetlistItem {
        [CsvFieldDescriptionAttribute(0, CsvFieldType.String)]
        public string SocietyWorkNumber {  get; private set; }
        [CsvFieldDescriptionAttribute(1, CsvFieldType.String)]
        public string Titel { get; private set; }
        /// <summary>
        /// Read as one column, so the text is whatever the file holds, with no "surname, first
        /// name" joining.
        /// </summary>
        [CsvFieldDescriptionAttribute(2, CsvFieldType.String)]
        public string KomponistName { get; private set; }
        [CsvFieldDescriptionAttribute(3, CsvFieldType.String)]
        public string BearbeiterName { get; private set; }
        [CsvFieldDescriptionAttribute(4, CsvFieldType.String)]
        public string VerlagName { get; private set; }
        [CsvFieldDescriptionAttribute(5, CsvFieldType.String)]
        public string Potpourri { get; private set; }
        [CsvFieldDescriptionAttribute(6, CsvFieldType.String)]
        public string Fragment { get; private set; }
        [CsvFieldDescriptionAttribute(7, CsvFieldType.String)]
        public string Notiz { get; private set; }

        /// <summary>
        /// Eight names, one for each index from 0 to 7. Note that this header has no SATZANGABE
        /// column, which the eleven-column header has.
        /// </summary>
        public string IdentifyingHeader => "WERKNUMMER;TITEL;KOMPONIST;BEARBEITER;VERLAG;POTPOURRI;FRAGMENT;NOTIZ";

        public List<ISetlistItem> Parse(string fileName, Log log) {
            List<ISetlistItem> ret = new List<ISetlistItem>();
            // Reads the file with a semicolon separator and code page 1252, like the other
            // formats, and adds each item to a List of ISetlistItem to match the interface's
            // return type.
            foreach (SetlistItemPre2017 item in CsvParser.Parse<SetlistItemPre2017>(fileName, ";".ToCharArray(), true, System.Text.Encoding.GetEncoding(1252), true, log)) {
                ret.Add(item);
            }
            return ret;
        }
    }
}
