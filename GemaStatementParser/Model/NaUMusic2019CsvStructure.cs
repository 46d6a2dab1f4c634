/*
 * Describes one semicolon-separated detail line of a statement as typed properties. Each
 * CsvFieldDescription attribute ties a property to a zero-based column index and the type the
 * column is read as. Columns run from 0 to 21 in record order, from record type and account
 * numbers through work, period, venue and performer data. All properties have private setters, so
 * code outside the class can read them but cannot assign them. Dates and the start value are kept
 * as raw strings rather than converted.
 */
using GalsaLin.CSV;
using System;

namespace GemaStatementParser.Model
{
  /// <summary>
  /// Gema statement detail position columns for
  /// Uebertragung von Ausschüttungs-(EG/HG, W, EG SR)
  /// und Kostenabrechnungsdaten (EG HG W) auf Datenträgern
  /// </summary>
  /// <remarks>
  /// https://www.gema.de/data/media/musiknutzer/musikfolgemeldung/datentraeger/2019/Anlage_18.1._NA-U-Music_-_Spezifikation_2019.pdf
  /// </remarks>
  public class NaUMusic2019CsvStructure : CsvItem
  {
    /// <summary>
    /// Column separator for lines of this format, exposed as a static property.
    /// </summary>
    public static string SEP => ";";
    const int NUMBER_OF_FIELDS = 21;

    public NaUMusic2019CsvStructure() { }

    /// <summary>
    /// Index 0 is the first field of a line; the indices below follow the record's column order
    /// without gaps.
    /// </summary>
    [CsvFieldDescription(0, CsvFieldType.Int)]
    public int Satzart { get; private set; }

    [CsvFieldDescription(1, CsvFieldType.Int)] 
    public int UeberKontonummer { get; private set; }

    [CsvFieldDescription(2, CsvFieldType.Int)] 
    public int HauptKontonummer { get; private set; }

    [CsvFieldDescription(3, CsvFieldType.String)] 
    public string NameHauptKontonummer { get; private set; }

    [CsvFieldDescription(4, CsvFieldType.String)] 
    public string NameKomponist { get; private set; }

    [CsvFieldDescription(5, CsvFieldType.String)] 
    public string NameBearbeiter { get; private set; }

    [CsvFieldDescription(6, CsvFieldType.String)] 
    public string WerkTitel { get; private set; }

    /// <summary>
    /// Declared as a long property although the column is tagged as Int.
    /// </summary>
    [CsvFieldDescription(7, CsvFieldType.Int)] 
    public long Werknummer { get; private set; }

    [CsvFieldDescription(8, CsvFieldType.Int)] 
    public int Werkfassung { get; private set; }

    [CsvFieldDescription(9, CsvFieldType.Int)] 
    public int Segmentnummer { get; private set; }

    [CsvFieldDescription(10, CsvFieldType.String)] 
    public string Sparte { get; private set; }

    /// <summary>
    /// Format: YYYYMMDD
    /// </summary>
    [CsvFieldDescription(11, CsvFieldType.String)] 
    public string DatumVon { get; private set; }

    /// <summary>
    /// Format: YYYYMMDD
    /// </summary>
    [CsvFieldDescription(12, CsvFieldType.String)] 
    public string DatumBis { get; private set; }

    /// <summary>
    /// In case of BBControl file [Abrechnungsmonat]
    /// </summary>
    [CsvFieldDescription(13, CsvFieldType.String)] 
    public string Beginn { get; private set; }

    [CsvFieldDescription(14, CsvFieldType.String)] 
    public string Ort { get; private set; }

    [CsvFieldDescription(15, CsvFieldType.String)] 
    public string VARaum { get; private set; }

    [CsvFieldDescription(16, CsvFieldType.String)] 
    public string Veranstalter { get; private set; }

    [CsvFieldDescription(17, CsvFieldType.String)] 
    public string Abrechnung { get; private set; }

    /// <summary>
    /// The only column read as Number, held as a double so fractional counts are kept.
    /// </summary>
    [CsvFieldDescription(18, CsvFieldType.Number)] 
    public double Anzahl { get; private set; }

    [CsvFieldDescription(19, CsvFieldType.String)] 
    public string MusikalischerLeiter { get; private set; }

    [CsvFieldDescription(20, CsvFieldType.String)] 
    public string Interpret { get; private set; }

    /// <summary>
    /// Index 21 is the last column of the record.
    /// </summary>
    [CsvFieldDescription(21, CsvFieldType.String)] 
    public string Referenzkennzeichen { get; private set; }
  }
}
