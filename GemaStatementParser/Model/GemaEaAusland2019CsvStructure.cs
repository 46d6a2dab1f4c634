namespace GemaStatementParser.Model
{
  using System;
  using GalsaLin.CSV;

  /// <summary>
  /// Maps one 2019 foreign statement row by column index. Columns 12, 20, 21, 26 to 29, 31, 34, 38,
  /// 39, 41 and 44 are not read.
  /// </summary>
  public class GemaEaAusland2019CsvStructure : EA_Base
  {
    #region Constructor
    public GemaEaAusland2019CsvStructure() : base()
    {
    }
    #endregion

    #region Sendernummer
    [CsvFieldDescription(11, CsvFieldType.Integer, 0)]
    public int Sendernummer { get; private set; }
    #endregion

    #region Titel
    [CsvFieldDescription(13, CsvFieldType.String, 0)]
    public string Titel { get; private set; }
    #endregion

    #region Lizenznehmer
    [CsvFieldDescription(14, CsvFieldType.String, 0)]
    public string Lizenznehmer { get; private set; }
    #endregion

    #region Komponist
    [CsvFieldDescription(15, CsvFieldType.String, 0)]
    public string Komponist { get; private set; }
    #endregion

    #region Bearbeiter
    [CsvFieldDescription(16, CsvFieldType.String, 0)]
    public string Bearbeiter { get; private set; }
    #endregion

    #region KurznameLizenznehmer
    [CsvFieldDescription(17, CsvFieldType.String, 0)]
    public string KurznameLizenznehmer { get; private set; }
    #endregion

    #region Katalognummer
    [CsvFieldDescription(18, CsvFieldType.String, 0)]
    public string Katalognummer { get; private set; }
    #endregion

    #region DistributionCategory
    [CsvFieldDescription(19, CsvFieldType.Integer, 0)]
    public int DistributionCategory { get; private set; }
    #endregion

    #region TisVerkaufsland
    [CsvFieldDescription(22, CsvFieldType.String, 0)]
    public string TisVerkaufsland { get; private set; }
    #endregion

    #region InternesAbrechnungskennzeichen
    [CsvFieldDescription(23, CsvFieldType.String, 0)]
    public string InternesAbrechnungskennzeichen { get; private set; }
    #endregion

    #region CodeAbrechnendeGesellschaft
    [CsvFieldDescription(24, CsvFieldType.Integer, 0)]
    public int CodeAbrechnendeGesellschaft { get; private set; }
    #endregion

    #region NameAbrechnendeGesellschaft
    [CsvFieldDescription(25, CsvFieldType.String, 0)]
    public string NameAbrechnendeGesellschaft { get; private set; }
    #endregion

    #region Share
    /// <summary>
    /// Kept as the raw integer with no scaling, unlike Anteilbetrag.
    /// </summary>
    [CsvFieldDescription(30, CsvFieldType.Integer, 0)]
    public int Share { get; private set; }
    #endregion

    #region Anteilbetrag
    /// <summary>
    /// Held as int, so the largest amount is 2147483647 cents.
    /// </summary>
    [CsvFieldDescription(32, CsvFieldType.Integer, 0)]
    public int AnteilbetragCsvField { get; private set; }
    /// <summary>
    /// Converting before dividing avoids integer truncation. Cents become currency units, so 12345
    /// becomes 123.45. VorzeichenAnteilbetrag is not applied.
    /// </summary>
    public double Anteilbetrag { get { return Convert.ToDouble(this.AnteilbetragCsvField) / 100; } }
    #endregion

    #region VorzeichenAnteilbetrag
    [CsvFieldDescription(33, CsvFieldType.String, 0)]
    public string VorzeichenAnteilbetrag { get; private set; }
    #endregion

    #region Verrechnungskennzeichen
    [CsvFieldDescription(35, CsvFieldType.String, 0)]
    public string Verrechnungskennzeichen { get; private set; }
    #endregion

    #region OriginalAbrechnungsnummer
    [CsvFieldDescription(36, CsvFieldType.Integer, 0)]
    public int OriginalAbrechnungsnummer { get; private set; }
    #endregion

    #region OriginalAbrechnungZahlungstermin
    /// <summary>
    /// Dates are kept as strings and never parsed, so their format passes through unchanged.
    /// </summary>
    [CsvFieldDescription(37, CsvFieldType.String, 0)]
    public string OriginalAbrechnungZahlungstermin { get; private set; }
    #endregion

    #region Waehrung
    [CsvFieldDescription(40, CsvFieldType.String, 0)]
    public string Waehrung { get; private set; }
    #endregion

    #region NameUeberKontonummer
    [CsvFieldDescription(42, CsvFieldType.String, 0)]
    public string NameUeberKontonummer { get; private set; }
    #endregion

    #region NameHauptKontonummer
    [CsvFieldDescription(43, CsvFieldType.String, 0)]
    public string NameHauptKontonummer { get; private set; }
    #endregion

    #region NutzungVon
    /// <summary>
    /// Stored as a string like the other dates, so comparing two of them compares text, not dates.
    /// </summary>
    [CsvFieldDescription(45, CsvFieldType.String, 0)]
    public string NutzungVon { get; private set; }
    #endregion

    #region NutzungBis
    [CsvFieldDescription(46, CsvFieldType.String, 0)]
    public string NutzungBis { get; private set; }
    #endregion
  }
}
