/*
 * Describes one record of a second CSV layout with the same kind of properties as the 2018
 * structure, tied by CsvFieldDescription to numbered fields and parse types, with private setters
 * that no code here assigns. Amounts, percentages and performance counts are read as doubles and
 * used as they stand, with no scaling properties. Several fields sit at different numbers than in
 * the 2018 layout, for example Segmentnummer at 36 instead of 41. BetragErrechnet repeats the 2018
 * calculation on these unscaled values, using the same segment factors from Punktwert.
 */
namespace GemaStatementParser.Model
{
  using GalsaLin.CSV;

  /// <summary>
  /// Werknummer, used in BetragErrechnet, is not declared here and comes from EA_Base.
  /// </summary>
  public class EaUMusicSelectionCsvStructure : EA_Base
  {
    /// <summary>
    /// Count of fields in a record of this layout; the highest field number mapped below is 43.
    /// </summary>
    private const int NUMBER_OF_FIELDS = 49;

    // 2018:
    #region Constructor
    public EaUMusicSelectionCsvStructure() : base()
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
    /// Field 14 is skipped here, as are 19, 30 and 35 further down; those columns get no property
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

    #region Anteilbetrag
    /// <summary>
    /// Parsed as a double and used as read, whereas the 2018 layout divides an integer field by
    /// 100.
    /// </summary>
    [CsvFieldDescription(29, CsvFieldType.Double, 0)]
    public double Anteilbetrag { get; private set; }
    /// <summary>
    /// Returns Anteilbetrag unchanged when Werknummer is 9999999999; otherwise returns the
    /// left-to-right product below. Example: AuffuehrungenHochgerechnet 3.0, Segmentnummer 8
    /// (0.656) and AnteileInProzent 25.0 give 3 * 12 * 0.656 * 25 / 100 = 5.904.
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
    /// Same factor table as in the 2018 layout; segments not listed give 0, so BetragErrechnet is 0
    /// for them.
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

    #region KommisionssatzInProzent
    [CsvFieldDescription(31, CsvFieldType.Double, 0)]
    public double KommisionssatzInProzent { get; private set; }
    #endregion

    #region Waehrung
    [CsvFieldDescription(32, CsvFieldType.String, 0)]
    public string Waehrung { get; private set; }
    #endregion

    #region AnteileInProzent
    /// <summary>
    /// Used directly as the percentage in BetragErrechnet, which divides it by 100, so 25.0 means a
    /// quarter.
    /// </summary>
    [CsvFieldDescription(33, CsvFieldType.Double, 0)]
    public double AnteileInProzent { get; private set; }
    #endregion

    #region Werbungskennzeichnung
    [CsvFieldDescription(34, CsvFieldType.String, 0)]
    public string Werbungskennzeichnung { get; private set; }
    #endregion

    #region Segmentnummer
    /// <summary>
    /// Picks the factor in Punktwert.
    /// </summary>
    [CsvFieldDescription(36, CsvFieldType.Integer, 0)]
    public int Segmentnummer { get; private set; }
    #endregion

    #region AuffuehrungenReal
    [CsvFieldDescription(37, CsvFieldType.Double, 0)]
    public double AuffuehrungenReal { get; private set; }
    #endregion

    #region AuffuehrungenGewichtet
    [CsvFieldDescription(38, CsvFieldType.Double, 0)]
    public double AuffuehrungenGewichtet { get; private set; }
    #endregion

    #region AuffuehrungenHochgerechnet
    /// <summary>
    /// First factor of the BetragErrechnet product, taken as read with no scaling.
    /// </summary>
    [CsvFieldDescription(39, CsvFieldType.Double, 0)]
    public double AuffuehrungenHochgerechnet { get; private set; }
    #endregion

    #region GekappteRealeAuffuehrungenInProzent
    [CsvFieldDescription(40, CsvFieldType.Double, 0)]
    public double GekappteRealeAuffuehrungenInProzent { get; private set; }
    #endregion

    #region NameUeberKontonummer
    [CsvFieldDescription(41, CsvFieldType.String, 0)]
    public string NameUeberKontonummer { get; private set; }
    #endregion

    #region NameUnterKontonummer
    [CsvFieldDescription(42, CsvFieldType.String, 0)]
    public string NameUnterKontonummer { get; private set; }
    #endregion

    #region Bewertungsfaktor
    /// <summary>
    /// Read as a double here; the 2018 layout reads this from field 48 and divides by 1000.
    /// </summary>
    [CsvFieldDescription(43, CsvFieldType.Double, 0)]
    public double Bewertungsfaktor { get; private set; }
    #endregion
  }
}
