/*
 * Maps records of a semicolon-separated statement export onto typed properties. Each property
 * carries a CsvFieldDescriptionAttribute that gives its column position, counted from 0, and
 * whether the column is read as a string or an integer. EA_Base holds columns 0 to 10, shared by
 * the record types built on it. EaAusland adds columns from 11 upward and leaves some positions,
 * such as 12, 21 and 29, unmapped. Two amount columns are kept as raw integers and are also
 * exposed as scaled doubles.
 */
using System;
using GalsaLin.CSV;

namespace GemaStatementParser.Model
{
    public class EaAusland : EA_Base
    {
        /// <summary>
        /// Declared width of an EaAusland record; the highest column mapped below is 44, so the
        /// last mapped columns sit near the end of the record.
        /// </summary>
        private const int NUMBER_OF_FIELDS = 46;

        public EaAusland()
        {
            // leave it empty
        }

        /// <summary>
        /// Setters here are private, so code outside EaAusland cannot assign these values through
        /// the properties.
        /// </summary>
        [CsvFieldDescriptionAttribute(11, CsvFieldType.Integer)]
        public int Sendernummer { get; private set; }
        [CsvFieldDescriptionAttribute(13, CsvFieldType.String)]
        public string Titel { get; private set; }
        [CsvFieldDescriptionAttribute(14, CsvFieldType.String)]
        public string Lizenznehmer { get; private set; }
        [CsvFieldDescriptionAttribute(15, CsvFieldType.String)]
        public string Komponist { get; private set; }
        [CsvFieldDescriptionAttribute(16, CsvFieldType.String)]
        public string Bearbeiter { get; private set; }
        [CsvFieldDescriptionAttribute(17, CsvFieldType.String)]
        public string LizenznehmerVerkürzt { get; private set; }
        [CsvFieldDescriptionAttribute(18, CsvFieldType.String)]
        public string Katalognummer { get; private set; }
        [CsvFieldDescriptionAttribute(19, CsvFieldType.Integer)]
        public int VerteilungskategorieSchwestergesellschaft { get; private set; }
        [CsvFieldDescriptionAttribute(20, CsvFieldType.Integer)]
        public int LaufendeNummerZuAbrechnungskennzeichen { get; private set; }
        [CsvFieldDescriptionAttribute(22, CsvFieldType.String)]
        public string VerkaufslandTisCode { get; private set; }
        [CsvFieldDescriptionAttribute(23, CsvFieldType.String)]
        public string Abrechnungskennzeichen { get; private set; }
        [CsvFieldDescriptionAttribute(24, CsvFieldType.Integer)]
        public int CisacCodeAbrechnendeGesellschaft { get; private set; }
        [CsvFieldDescriptionAttribute(25, CsvFieldType.String)]
        public string NameAbrechnendeGesellschaft { get; private set; }
        [CsvFieldDescriptionAttribute(26, CsvFieldType.Integer)]
        public int LinkNummer { get; private set; }
        [CsvFieldDescriptionAttribute(27, CsvFieldType.String)]
        public string Filmtitel { get; private set; }
        [CsvFieldDescriptionAttribute(28, CsvFieldType.Integer)]
        public int Anzahl { get; private set; }
        [CsvFieldDescriptionAttribute(30, CsvFieldType.Integer)]
        public int ZaehlerCsv { get; private set; }
        /// <summary>
        /// Column 30 holds the numerator in thousandths, e.g. a raw 1500 gives 1.5; the value is
        /// recomputed from ZaehlerCsv on every read.
        /// </summary>
        public double Zaehler { get => Convert.ToDouble(ZaehlerCsv) / 1000.0; }
        [CsvFieldDescriptionAttribute(31, CsvFieldType.Integer)]
        public int Nenner { get; private set; }
        [CsvFieldDescriptionAttribute(32, CsvFieldType.Integer)]
        public int AnteilbetragCsvField { get; private set; }
        /// <summary>
        /// Column 32 holds the share amount in hundredths, e.g. a raw 12345 gives 123.45; the sign
        /// from column 33 is kept in VorzeichenBetragsfeld and is not applied here.
        /// </summary>
        public double Anteilbetrag { get => Convert.ToDouble(AnteilbetragCsvField) / 100.0; }
        [CsvFieldDescriptionAttribute(33, CsvFieldType.String)]
        public string VorzeichenBetragsfeld { get; private set; }
        [CsvFieldDescriptionAttribute(35, CsvFieldType.String)]
        public string RueckNachverrechnungskennzeichen { get; private set; }
        [CsvFieldDescriptionAttribute(36, CsvFieldType.Integer)]
        public int AbrechnungsnummerOriginalabrechnung { get; private set; }
        [CsvFieldDescriptionAttribute(37, CsvFieldType.Integer)]
        public int ZahlungsterminOriginalabrechnung { get; private set; }
        [CsvFieldDescriptionAttribute(40, CsvFieldType.String)]
        public string Waehrung { get; private set; }
        [CsvFieldDescriptionAttribute(41, CsvFieldType.Integer)]
        public int AudiovisuelleWerknummer { get; private set; }
        [CsvFieldDescriptionAttribute(42, CsvFieldType.String)]
        public string NameUeberKontonummer { get; private set; }
        [CsvFieldDescriptionAttribute(43, CsvFieldType.String)]
        public string NameHauptKontonummer { get; private set; }
        [CsvFieldDescriptionAttribute(44, CsvFieldType.String)]
        public string NameUnterKontonummer { get; private set; }
    }

    /// <summary>
    /// Base for statement records; setters are protected so derived record types such as EaAusland
    /// can also assign the shared columns.
    /// </summary>
    public abstract class EA_Base : CsvItem
    {
        public EA_Base()
        {
            // leave it empty
        }

        /// <summary>
        /// Column separator of the record format; it is static so it can be read without an
        /// instance.
        /// </summary>
        public static string SEP => ";";

        [CsvFieldDescriptionAttribute(0, CsvFieldType.String)]
        public string Satzart { get; protected set; }
        [CsvFieldDescriptionAttribute(1, CsvFieldType.String)]
        public string Abrechnungssparte { get; protected set; }
        /// <summary>
        /// The Integer field type is used here for a long property, as for Werknummer, while most
        /// other Integer columns are int properties.
        /// </summary>
        [CsvFieldDescriptionAttribute(2, CsvFieldType.Integer)]
        public long Abrechnungsnummer { get; protected set; }
        [CsvFieldDescriptionAttribute(3, CsvFieldType.Integer)]
        public int Gesellschaftsnummer { get; protected set; }
        [CsvFieldDescriptionAttribute(4, CsvFieldType.String)]
        public string GemaNrOrIpi { get; protected set; }
        /// <summary>
        /// The three account levels are separate integer columns; EaAusland adds their matching
        /// names in columns 42 to 44.
        /// </summary>
        [CsvFieldDescriptionAttribute(5, CsvFieldType.Integer)]
        public int UeberKontonummer { get; protected set; }
        [CsvFieldDescriptionAttribute(6, CsvFieldType.Integer)]
        public int HauptKontonummer { get; protected set; }
        [CsvFieldDescriptionAttribute(7, CsvFieldType.Integer)]
        public int UnterKontonummer { get; protected set; }
        [CsvFieldDescriptionAttribute(8, CsvFieldType.Integer)]
        public int Beteiligtenrolle { get; protected set; }
        [CsvFieldDescriptionAttribute(9, CsvFieldType.Integer)]
        public long Werknummer { get; protected set; }
        [CsvFieldDescriptionAttribute(10, CsvFieldType.Integer)]
        public int Werkfassung { get; protected set; }
    }
}
