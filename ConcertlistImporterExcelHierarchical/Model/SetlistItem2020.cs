/*
 * One row of the thirty-column setlist format, which splits each person into a surname column and
 * a first-name column, with up to three slots each for performer, composer, lyricist and arranger.
 * Most properties are bound to columns by index. KomponistName and BearbeiterName have no
 * attribute and no setter; they are built only from the first composer slot and the first arranger
 * slot, so the interface gets a single name string as the other formats provide. Parse reads the
 * file the same way as the other formats.
 */
using System.Collections.Generic;
using GalsaLin.CSV;
using GalsaLin.Logging;

namespace ConcertlistImporterExcelHierarchical.Model {
    public class SetlistItem2020 : CsvItem, ISetlistItem {
        [CsvFieldDescriptionAttribute(0, CsvFieldType.String)]
        public string SocietyWorkNumber { get; private set; }
        [CsvFieldDescriptionAttribute(1, CsvFieldType.String)]
        public string Titel { get; private set; }
        [CsvFieldDescriptionAttribute(2, CsvFieldType.String)]
        public string SonstigerTitel { get; private set; }
        [CsvFieldDescriptionAttribute(3, CsvFieldType.String)]
        public string AnzahlMusiker { get; private set; }
        [CsvFieldDescriptionAttribute(4, CsvFieldType.String)]
        public string Spieldauer { get; private set; }
        [CsvFieldDescriptionAttribute(5, CsvFieldType.String)]
        public string VerlagName { get; private set; }
        [CsvFieldDescriptionAttribute(6, CsvFieldType.String)]
        public string NameInterpret1 { get; private set; }
        [CsvFieldDescriptionAttribute(7, CsvFieldType.String)]
        public string VornameInterpret1 { get; private set; }
        [CsvFieldDescriptionAttribute(8, CsvFieldType.String)]
        public string NameKomponist1 { get; private set; }
        [CsvFieldDescriptionAttribute(9, CsvFieldType.String)]
        public string VornameKomponist1 { get; private set; }
        /// <summary>
        /// Example: "Bach" and "Johann" give "Bach, Johann"; an empty or blank surname with
        /// "Johann" gives "Johann"; "Bach" with a blank first name gives "Bach". Slots 2 and 3 are
        /// never used here.
        /// </summary>
        public string KomponistName {
            get {
                // Whitespace-only parts count as missing, so a surname of spaces falls through to
                // the first-name branch.
                if (!string.IsNullOrWhiteSpace(NameKomponist1)) {
                    if (!string.IsNullOrWhiteSpace(VornameKomponist1))
                        return $"{NameKomponist1}, {VornameKomponist1}";
                    return NameKomponist1;


                } else if (!string.IsNullOrWhiteSpace(VornameKomponist1))
                    return VornameKomponist1;
                // Both parts blank gives an empty string, not null, so callers can use the result
                // without a null check.
                return string.Empty;
            }
        }
        /// <summary>
        /// Column indices go on from 10 after the computed property, and they follow the positions
        /// in IdentifyingHeader, not the order in which the properties are declared.
        /// </summary>
        [CsvFieldDescriptionAttribute(10, CsvFieldType.String)]
        public string NameTextdichter1 { get; private set; }
        [CsvFieldDescriptionAttribute(11, CsvFieldType.String)]
        public string VornameTextdichter1 { get; private set; }
        [CsvFieldDescriptionAttribute(12, CsvFieldType.String)]
        public string NameBearbeiter1 { get; private set; }
        [CsvFieldDescriptionAttribute(13, CsvFieldType.String)]
        public string VornameBearbeiter1 { get; private set; }
        /// <summary>
        /// Follows the same rule as KomponistName, using the first arranger slot: "Name, Vorname",
        /// or whichever part is not blank, or an empty string.
        /// </summary>
        public string BearbeiterName {
            get {
                if (!string.IsNullOrWhiteSpace(NameBearbeiter1)) {
                    if(!string.IsNullOrWhiteSpace(VornameBearbeiter1))
                        return $"{NameBearbeiter1}, {VornameBearbeiter1}";
                    return NameBearbeiter1;


                } else if (!string.IsNullOrWhiteSpace(VornameBearbeiter1))
                    return VornameBearbeiter1;
                return string.Empty;
            }
        }
        /// <summary>
        /// The second and third slots are filled from their columns but are not combined into any
        /// interface property.
        /// </summary>
        [CsvFieldDescriptionAttribute(14, CsvFieldType.String)]
        public string NameInterpret2 { get; private set; }
        [CsvFieldDescriptionAttribute(15, CsvFieldType.String)]
        public string VornameInterpret2 { get; private set; }
        [CsvFieldDescriptionAttribute(16, CsvFieldType.String)]
        public string NameKomponist2 { get; private set; }
        [CsvFieldDescriptionAttribute(17, CsvFieldType.String)]
        public string VornameKomponist2 { get; private set; }
        [CsvFieldDescriptionAttribute(18, CsvFieldType.String)]
        public string NameTextdichter2 { get; private set; }
        [CsvFieldDescriptionAttribute(19, CsvFieldType.String)]
        public string VornameTextdichter2 { get; private set; }
        [CsvFieldDescriptionAttribute(20, CsvFieldType.String)]
        public string NameBearbeiter2 { get; private set; }
        [CsvFieldDescriptionAttribute(21, CsvFieldType.String)]
        public string VornameBearbeiter2 { get; private set; }
        [CsvFieldDescriptionAttribute(22, CsvFieldType.String)]
        public string NameInterpret3 { get; private set; }
        [CsvFieldDescriptionAttribute(23, CsvFieldType.String)]
        public string VornameInterpret3 { get; private set; }
        [CsvFieldDescriptionAttribute(24, CsvFieldType.String)]
        public string NameKomponist3 { get; private set; }
        [CsvFieldDescriptionAttribute(25, CsvFieldType.String)]
        public string VornameKomponist3 { get; private set; }
        [CsvFieldDescriptionAttribute(26, CsvFieldType.String)]
        public string NameTextdichter3 { get; private set; }
        [CsvFieldDescriptionAttribute(27, CsvFieldType.String)]
        public string VornameTextdichter3 { get; private set; }
        [CsvFieldDescriptionAttribute(28, CsvFieldType.String)]
        public string NameBearbeiter3 { get; private set; }
        [CsvFieldDescriptionAttribute(29, CsvFieldType.String)]
        public string VornameBearbeiter3 { get; private set; }

        /// <summary>
        /// Thirty names separated by semicolons, one for each index from 0 to 29, in the order the
        /// attributes give.
        /// </summary>
        public string IdentifyingHeader => "Werknummer;Titel (Pflicht);Sonstiger Titel;Anzahl der mitwirkenden Musiker;Spieldauer in mm:ss;Verlag;Name Interpret 1 (ein Beteiligter ist Pflicht);Vorname Interpret 1;Name Komponist 1;Vorname Komponist 1;Name Textdichter 1;Vorname Textdichter 1;Name Bearbeiter 1;Vorname Bearbeiter 1;Name Interpret 2;Vorname Interpret 2;Name Komponist 2;Vorname Komponist 2;Name Textdichter 2;Vorname Textdichter 2;Name Bearbeiter 2;Vorname Bearbeiter 2;Name Interpret 3;Vorname Interpret 3;Name Komponist 3;Vorname Komponist 3;Name Textdichter 3;Vorname Textdichter 3;Name Bearbeiter 3;Vorname Bearbeiter 3";

        public List<ISetlistItem> Parse(string fileName, Log log) {
            List<ISetlistItem> ret = new List<ISetlistItem>();
            // Adds each item to the interface-typed list, with the same separator and code page
            // 1252 as the other formats.
            foreach (SetlistItem2020 item in CsvParser.Parse<SetlistItem2020>(fileName, ";".ToCharArray(), true, System.Text.Encoding.GetEncoding(1252), true, log)) {
                ret.Add(item);
            }
            return ret;
        }
    }
}
