/*
 * Describes one record of a 2018 CSV statement layout: each attributed property is tied by
 * CsvFieldDescription to a numbered field and a parse type, and every setter is private, with no
 * code in the class assigning them. Integer fields that hold scaled numbers are paired with
 * read-only double properties that divide by a fixed power of ten. BetragErrechnet combines three
 * of these values into a computed amount: the scaled performance count, the segment factor from
 * Punktwert and the share percentage.
 */
namespace GemaStatementParser.Model
{
  using System;
  using GalsaLin.CSV;

  /// <summary>
  /// Adds the fields numbered 11 and up; Werknummer, used in BetragErrechnet, is not declared here
  /// and so comes from EA_Base.
  /// </summary>
  public class EaUMusic2018CsvStructure : EA_Base
  {
    /// <summary>
    /// Count of fields in a record of this layout; the highest field number mapped below is 48.
    /// </summary>
    private const int NUMBER_OF_FIELDS = 49;

    // 2018:
    #region Constructor
    public EaUMusic2018CsvStructure() : base()
    {
    }
    #endregion

    // 2018 (the next 5 might be underscored in 2019):
    #region Gruppenkennzeichen
    [CsvFieldDescription(11, CsvFieldType.String, 0)]
    public string Gruppenkennzeichen { get; private set; }
    #endregion

    #region Werkversion
    [CsvFieldDescription(12, CsvFieldType.Integer, 0)]
    public int Werkversion { get; private set; }
    #endregion

    #region Titel
    [CsvFieldDescription(13, CsvFieldType.String, 0)]
    public string Titel { get; private set; }
    #endregion

    #region Komponist
    /// <summary>
    /// Field 14 is skipped here, as are 19, 33 and 40 further down; those columns get no property
    /// in this class.
    /// </summary>
    [CsvFieldDescription(15, CsvFieldType.String, 0)]
    public string Komponist { get; private set; }
    #endregion

    #region Bearbeiter
    [CsvFieldDescription(16, CsvFieldType.String, 0)]
    public string Bearbeiter { get; private set; }
    #endregion

    #region Gattung
    [CsvFieldDescription(17, CsvFieldType.String, 0)]
    public string Gattung { get; private set; }
    #endregion

    #region Opus
    [CsvFieldDescription(18, CsvFieldType.String, 0)]
    public string Opus { get; private set; }
    #endregion

    #region Berechtigter
    [CsvFieldDescription(20, CsvFieldType.String, 0)]
    public string Berechtigter { get; private set; }
    #endregion

    // 2018 and 2019
    #region QuartalVon
    [CsvFieldDescription(21, CsvFieldType.Integer, 0)]
    public int QuartalVon { get; private set; }
    #endregion

    #region QuartalBis
    [CsvFieldDescription(22, CsvFieldType.Integer, 0)]
    public int QuartalBis { get; private set; }
    #endregion

    #region Abrechnungsjahr
    [CsvFieldDescription(23, CsvFieldType.Integer, 0)]
    public int Abrechnungsjahr { get; private set; }
    #endregion

    #region Bewertung
    [CsvFieldDescription(24, CsvFieldType.Integer, 0)]
    public int Bewertung { get; private set; }
    #endregion

    #region Nutzungen
    [CsvFieldDescription(25, CsvFieldType.Integer, 0)]
    public int Nutzungen { get; private set; }
    #endregion

    #region Matrixkennzahl
    [CsvFieldDescription(26, CsvFieldType.String, 0)]
    public string Matrixkennzahl { get; private set; }
    #endregion

    #region BewertungHauptabrechnung
    [CsvFieldDescription(27, CsvFieldType.String, 0)]
    public string BewertungHauptabrechnung { get; private set; }
    #endregion

    #region FlagDIDASoderAnteilNV
    [CsvFieldDescription(28, CsvFieldType.String, 0)]
    public string FlagDIDASoderAnteilNV { get; private set; }
    #endregion

    #region ZaehlerInProzent
    [CsvFieldDescription(29, CsvFieldType.Integer, 0)]
    public int ZaehlerInProzentCsvField { get; private set; }
    /// <summary>
    /// The value is converted to double before dividing, so the fraction survives: a field value of
    /// 12500 gives 12.5, where integer division would give 12.
    /// </summary>
    public double ZaehlerInProzent { get { return Convert.ToDouble(this.ZaehlerInProzentCsvField) / 1000; } }
    #endregion

    #region Nenner
    [CsvFieldDescription(30, CsvFieldType.Integer, 0)]
    public int Nenner { get; private set; }
    #endregion

    #region Anteilbetrag
    [CsvFieldDescription(31, CsvFieldType.Integer, 0)]
    public int AnteilbetragCsvField { get; private set; }
    /// <summary>
    /// Two implied decimals: 12345 in the field gives 123.45.
    /// </summary>
    public double Anteilbetrag { get { return Convert.ToDouble(this.AnteilbetragCsvField) / 100; } }
    #endregion

    #region BetragErrechnet
    /// <summary>
    /// With Werknummer 9999999999 the delivered Anteilbetrag is returned unchanged; otherwise the
    /// product below is evaluated left to right. Example: AuffuehrungenHochgerechnetCsvField 25000
    /// (2.5), Segmentnummer 5 (0.3005) and AnteileInProzentCsvField 50000 (50.0) give 2.5 * 12 *
    /// 0.3005 * 50 / 100 = 4.5075.
    /// </summary>
    public double BetragErrechnet
    {
      get
      {
        // Eine Anmerkung zur Berechnung des Financial Checks:
        // Die berechneten Betraege haben immer eine Abweichung von wenigen Euro-Cents
        // wenn man die Reihenfolge der Produkt-Berechnung nicht genau aufrecht erhaelt.
        // Daher wird hier die Jahresbetrag Aufwertung fest verdrahtet. Ist sicher im Hinblick
        // des zukuenftigen Aendern / Qualitaet nicht optimal, ist aber die einzige Moeglichkeit
        // die gelieferten Betraege mit den berechneten vergleichen zu koennen.
        const double SOME_CORRECTION = 12;
        if (this.Werknummer == 9999999999) return this.Anteilbetrag;
        else return this.AuffuehrungenHochgerechnet * SOME_CORRECTION * this.Punktwert() * this.AnteileInProzent / 100;
      }
    }
    /// <summary>
    /// Maps Segmentnummer to a factor per performance. Any segment not listed, such as 0 or 9 to
    /// 13, yields 0, which makes BetragErrechnet 0 for that record.
    /// </summary>
    private double Punktwert()
    {
      // Aufgrund des Schreibens GSA2015_M189 in dem die neuen Segmentnummern beschrieben sind.
      switch (this.Segmentnummer)
      {
        case 1:   // E-Unterhaltung_Rahmenteil 
          return 0.1056;
        case 2:   // Hintergrundmusik
          return 0.0679;
        case 3:   // E-Unterhaltung_Hauptteil
          return 0.1517;
        case 4:   // Didaktische_Musik
          return 0.2284;
        case 5:   // L-Unterhaltung
          return 0.3005;
        case 6:   // E-Ernste_Musik
          return 0.3805;
        case 7:   // L-Ernste_Musik
          return 0.4787;
        case 8:   // Nutzung_auf_Veranstaltungen
          return 0.656;
        case 14:  // Business Musik
          return 0.1118;
        default:
          return 0;
      }
    }
    
    #endregion

    #region VorzeichenAnteilbetrag
    [CsvFieldDescription(32, CsvFieldType.String, 0)]
    public string VorzeichenAnteilbetrag { get; private set; }
    #endregion

    #region KommisionssatzInProzent
    [CsvFieldDescription(34, CsvFieldType.Integer, 0)]
    public int KommisionssatzInProzentCsvField { get; private set; }
    /// <summary>
    /// Three implied decimals, the same scaling as ZaehlerInProzent.
    /// </summary>
    public double KommisionssatzInProzent { get { return Convert.ToDouble(this.KommisionssatzInProzentCsvField) / 1000; } }
    #endregion

    #region Waehrung
    [CsvFieldDescription(35, CsvFieldType.String, 0)]
    public string Waehrung { get; private set; }
    #endregion

    #region VorzeichenNutzungen
    [CsvFieldDescription(36, CsvFieldType.String, 0)]
    public string VorzeichenNutzungen { get; private set; }
    #endregion

    #region VorzeichenMatrixkennzahl
    [CsvFieldDescription(37, CsvFieldType.String, 0)]
    public string VorzeichenMatrixkennzahl { get; private set; }
    #endregion

    #region AnteileInProzent
    [CsvFieldDescription(38, CsvFieldType.Integer, 0)]
    public int AnteileInProzentCsvField { get; private set; }
    /// <summary>
    /// Three implied decimals; this scaled value is the percentage that BetragErrechnet divides by
    /// 100, so 50000 in the field means half.
    /// </summary>
    public double AnteileInProzent { get { return Convert.ToDouble(this.AnteileInProzentCsvField) / 1000; } }
    #endregion

    #region Werbungskennzeichnung
    [CsvFieldDescription(39, CsvFieldType.String, 0)]
    public string Werbungskennzeichnung { get; private set; }
    #endregion

    #region Segmentnummer
    /// <summary>
    /// Selects the factor in Punktwert; BetragErrechnet is non-zero only for the listed segments.
    /// </summary>
    [CsvFieldDescription(41, CsvFieldType.Integer, 0)]
    public int Segmentnummer { get; private set; }
    #endregion

    #region AuffuehrungenReal
    [CsvFieldDescription(42, CsvFieldType.Integer, 0)]
    public int AuffuehrungenRealCsvField { get; private set; }
    /// <summary>
    /// Four implied decimals: 15000 in the field gives 1.5 performances.
    /// </summary>
    public double AuffuehrungenReal { get { return Convert.ToDouble(this.AuffuehrungenRealCsvField) / 10000; } }
    #endregion

    #region AuffuehrungenGewichtet
    [CsvFieldDescription(43, CsvFieldType.Integer, 0)]
    public int AuffuehrungenGewichtetCsvField { get; private set; }
    public double AuffuehrungenGewichtet { get { return Convert.ToDouble(this.AuffuehrungenGewichtetCsvField) / 10000; } }
    #endregion

    #region AuffuehrungenHochgerechnet
    [CsvFieldDescription(44, CsvFieldType.Integer, 0)]
    public int AuffuehrungenHochgerechnetCsvField { get; private set; }
    /// <summary>
    /// Scaled the same way; this is the first factor of the BetragErrechnet product.
    /// </summary>
    public double AuffuehrungenHochgerechnet { get { return Convert.ToDouble(this.AuffuehrungenHochgerechnetCsvField) / 10000; } }
    #endregion

    #region GekappteRealeAuffuehrungenInProzent
    [CsvFieldDescription(45, CsvFieldType.Integer, 0)]
    public int GekappteRealeAuffuehrungenInProzentCsvField { get; private set; }
    public double GekappteRealeAuffuehrungenInProzent { get { return Convert.ToDouble(this.GekappteRealeAuffuehrungenInProzentCsvField) / 10000; } }
    #endregion

    #region NameUeberKontonummer
    [CsvFieldDescription(46, CsvFieldType.String, 0)]
    public string NameUeberKontonummer { get; private set; }
    #endregion

    #region NameUnterKontonummer
    [CsvFieldDescription(47, CsvFieldType.String, 0)]
    public string NameUnterKontonummer { get; private set; }
    #endregion

    #region Bewertungsfaktor
    [CsvFieldDescription(48, CsvFieldType.Integer, 0)]
    public int BewertungsfaktorCsvField { get; private set; }
    /// <summary>
    /// Three implied decimals: 1250 in the field gives 1.25.
    /// </summary>
    public double Bewertungsfaktor { get { return Convert.ToDouble(this.BewertungsfaktorCsvField) / 1000; } }
    #endregion
  }
}
