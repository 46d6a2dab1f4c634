/*
 * Recognises one GEMA statement export by its exact header line and turns its rows into statement
 * headers that hold beneficiaries, which in turn hold works. CanYou gates the input, and Do parses
 * the rows into typed records. For each record Do builds a header, a beneficiary and a work, then
 * folds duplicates onto the instances already collected, using the two nested equality comparers.
 * One society object is attached to every header and is returned as the last item of the list.
 * ResultStatus later reads the headers back from a datastore to count distinct works and total the
 * amounts per currency.
 */
using BelnoLin;
using BelnoLin.Classes.SocietySpecific;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GemaStatementParser.Model;
using GalsaLin.Logging;
using GalsaLin.CSV;
using BelnoLin.Classes;
using GalsaLin.Extensions;

namespace GemaStatementParser.General.GEMA
{
    public class ConvertGemaEaUSelection : ISocietyStatementParser
    {
        public string Name { get { return "GEMA EA-U Selection"; } }
        public string Description { get { return "GEMA Einzelaufstellung für Unterhaltungsmusik (U, UD) für Selektionen"; } }

        /// <summary>
        /// Accepts input only when there are at least two rows and the first row matches the known
        /// header text exactly, character for character. Any other first row returns false,
        /// including one that differs only in spacing or quoting. This method never returns null.
        /// </summary>
        public bool? CanYou(List<string> rows, Log log)
        {
            if (rows == null || rows.Count < 2)
                return false;

            // Only one header layout is recognised, so a row using another layout or column order
            // is rejected here.
            HashSet<string> knownHeaders = new HashSet<string>
            {
                "\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";\"WERKNR\";\"WERKFA\";\"GRPKZ\";\"VERS\";\"TITEL\";\"RESERVE1\";\"KOMPO\";\"BEARB\";\"GAT\";\"OPUS\";\"RESERVE2\";\"NHKTO\";\"QUVON\";\"QUBIS\";\"JAHR\";\"BEW\";\"NUTZ\";\"MKZ\";\"BEW-HA\";\"FLA\";\"BETRAG\";\"RESERVE3\";\"KOMMP\";\"WAEHRUNG\";\"ANTEILPROZ\";\"WRBKZ\";\"RESERVE4\";\"SEG\";\"AUFF.\";\"GEW.AUFF.\";\"HG.AUFF.\";\"KAPP.%\";\"NYKTO\";\"NUKTO\";\"FAKT\";" //#DISCO 'as EaU0023.pdf' => '270720-Auswertung-EA-U.txt' num 18567
            };

            if (knownHeaders.Contains(rows[0], StringComparer.Ordinal))
                return true;

            return false;
        }
        /// <summary>
        /// Returns null when the input is too short or when parsing logged new red-level errors.
        /// Otherwise it returns every distinct header, followed by the society object as the last
        /// item.
        /// </summary>
        public List<ItemBase> Do(List<string> rows, Log log, BackgroundWorker worker = null)
        {
            if (rows == null || rows.Count < 2)
                return null;

            // The error count is taken before parsing, so only errors raised by this parse abort
            // the conversion, not ones already in the log.
            int errors = log.CountByType(EnumLogLevel.ErrorThreatLevelRed);
            List<EaUMusicSelectionCsvStructure> eaUData = CsvParser.Parse<EaUMusicSelectionCsvStructure>(rows, EA_Base.SEP.ToCharArray(), true, true, log);
            if (errors < log.CountByType(EnumLogLevel.ErrorThreatLevelRed))
                return null;

            // Progress is computed only when a worker is supplied and is reported only when the
            // percent changes. With 200 rows, row 1 gives Convert.ToInt32(0.5) = 0, so nothing is
            // reported; row 2 gives 1%; row 3 gives Convert.ToInt32(1.5) = 2%.
            int maxValue = eaUData.Count;
            int percentOld = 0;
            int current = 0;

            EqualityComparerGemaEaU equalityGemaEaU = new EqualityComparerGemaEaU();
            EqualityComparerGemaEaUBeneficiary comparerBeneficiary = new EqualityComparerGemaEaUBeneficiary();
            // Maps each distinct header, compared by value through the custom comparer, to the set
            // of its beneficiaries. This set is used for lookup alongside the header's own
            // Beneficiaries list.
            Dictionary<GemaEaU, HashSet<GemaEaUBeneficiary>> headers = new Dictionary<GemaEaU, HashSet<GemaEaUBeneficiary>>(equalityGemaEaU);

            // One society instance is shared by all headers, so the Society check in header
            // equality holds across rows.
            CopyrightCollectingSociety gema = new CopyrightCollectingSociety("GEMA");
            gema.SocietyCode = 35;

            foreach (EaUMusicSelectionCsvStructure row in eaUData)
            {
                if (worker != null)
                {
                    current++;
                    int percent = Convert.ToInt32((Convert.ToDouble(current) / Convert.ToDouble(maxValue)) * 100);
                    if (percent != percentOld)
                    {
                        percentOld = percent;
                        worker.ReportProgress(percentOld);
                    }
                }

                // Fresh objects are built for every row, and the lookups below swap them for equal
                // instances that were already collected.
                GemaEaU tempEaUHeader = GetHeaderFromRow(row, gema, log);
                GemaEaUBeneficiary tempBeneficiary = GetBeneficiaryFromRow(row);
                GemaEaUWork tempWork = GetWorkFromRow(row, log);

                HashSet<GemaEaUBeneficiary> existingBeneficiaries;
                if (!headers.TryGetValue(tempEaUHeader, out existingBeneficiaries))
                {
                    existingBeneficiaries = new HashSet<GemaEaUBeneficiary>(comparerBeneficiary);
                    headers.Add(tempEaUHeader, existingBeneficiaries);
                }
                else
                    headers.Keys.ToHashSet(equalityGemaEaU).TryGetValue(tempEaUHeader, out tempEaUHeader); //override the old instance with existing data (change from mutable to immutable object)

                // Beneficiaries are matched within the current header only, so the same account
                // under two headers yields two separate objects.
                if (!existingBeneficiaries.TryGetValue(tempBeneficiary, out GemaEaUBeneficiary existingBeneficiary))//given beneficiary is not in list
                {
                    // Adding to both the header's list and the lookup set keeps the two in step,
                    // and the set lets later rows find this instance.
                    tempEaUHeader.Beneficiaries.Add(tempBeneficiary); //add new beneficiary
                    existingBeneficiaries.Add(tempBeneficiary);
                }
                else//beneficiary is in list - use existing instead of new one
                    tempBeneficiary = existingBeneficiary;

                // A row with this work number carries the outage fee rather than a work. Its
                // amount and currency are stored on the beneficiary, overwriting any earlier such
                // row.
                if (tempWork.WorkNumber.Equals(9999999999))//01.03.2023 | Outage fee
                {
                    tempBeneficiary.OutageExtraAmount = tempWork.Amount;
                    tempBeneficiary.OutageExtraCurrency = tempWork.Currency;
                }
                else
                    tempBeneficiary.Works.Add(tempWork);
            }

            List<ItemBase> retVal = new List<ItemBase>();
            // Headers come first, in dictionary order, then the society.
            foreach (GemaEaU tempGemaEaU in headers.Keys)
                retVal.Add(tempGemaEaU);
            retVal.Add(gema);

            return retVal;
        }

        /// <summary>
        /// Counts distinct works across all headers, keyed by number, zero-padded version and
        /// title. For example, number 12345, version 1 and title X give "12345-001 | X". It also
        /// sums amounts per currency code and skips blank currencies. A beneficiary's outage amount
        /// is added to its own currency, with a missing amount counted as zero.
        /// </summary>
        public string ResultStatus(ItemBaseDatastore dataStore)
        {
            HashSet<string> works = new HashSet<string>();
            Dictionary<string, double> currencyDistribution = new Dictionary<string, double>();
            foreach (var item in dataStore.Get<GemaEaU>())
            {
                foreach (var beneficiary in item.Beneficiaries)
                {
                    foreach (var work in beneficiary.Works)
                    {
                        works.Add(work.WorkNumber.ToString()+"-"+work.WorkVersionNumber.ToString("000")+" | "+work.WorkTitle);

                        if (string.IsNullOrWhiteSpace(work.Currency))
                            continue;

                        if (currencyDistribution.ContainsKey(work.Currency))
                            currencyDistribution[work.Currency] += work.Amount;
                        else
                            currencyDistribution.Add(work.Currency, work.Amount);
                    }

                    // This continue skips only the outage part, because the works of this
                    // beneficiary have already been counted above.
                    if (string.IsNullOrWhiteSpace(beneficiary.OutageExtraCurrency))
                        continue;

                    if (currencyDistribution.ContainsKey(beneficiary.OutageExtraCurrency))
                        currencyDistribution[beneficiary.OutageExtraCurrency] += beneficiary.OutageExtraAmount.GetValueOrDefault();
                    else
                        currencyDistribution.Add(beneficiary.OutageExtraCurrency, beneficiary.OutageExtraAmount.GetValueOrDefault());
                }
            }

            // Each currency becomes its total, formatted with digit grouping and two decimals,
            // then the code and a comma and space. The joined string therefore ends with a
            // separator before Shorten is applied.
            string revenuesString = string.Empty;
            foreach (string key in currencyDistribution.Keys)
                revenuesString += currencyDistribution[key].ToString("#,##0.00") + " " + key + ", ";

            return "found " + works.Count.ToString() + " works that earned " + revenuesString.Shorten(2);
        }

        /// <summary>
        /// Builds a header keyed by the statement number that spans whole quarters. QuartalVon 3
        /// gives month (3-1)*3+1 = 7, so 1 July; QuartalBis 4 gives month 12 and its last day, 31.
        /// Quarter values outside 1 to 4 make the DateTime constructor throw.
        /// </summary>
        private GemaEaU GetHeaderFromRow(EaUMusicSelectionCsvStructure row, CopyrightCollectingSociety gema, Log log)
        {
            GemaEaU newHeader = new GemaEaU(row.Abrechnungsnummer.ToString())
            {
                Begin = new DateTimeValueWrapper(new DateTime(row.Abrechnungsjahr, ((row.QuartalVon - 1) * 3) + 1, 1)), // define begin as the first day of the quarter
                End = new DateTimeValueWrapper(new DateTime(row.Abrechnungsjahr, ((row.QuartalBis - 1) * 3) + 3, DateTime.DaysInMonth(row.Abrechnungsjahr, ((row.QuartalBis - 1) * 3) + 3))), // define end as the last day of the quarter
                ReportName = row.Abrechnungsnummer.ToString()
            };

            // Only three section codes are mapped. Any other code logs a yellow warning and leaves
            // the section notSet, which still takes part in header equality.
            switch (row.Abrechnungssparte)
            {
                case "U1":
                    newHeader.Section = EnumCopyrightClearingCategory.GemaU1;
                    break;
                case "U2":
                    newHeader.Section = EnumCopyrightClearingCategory.GemaU2; // musical
                    break;
                case "U8":
                    newHeader.Section = EnumCopyrightClearingCategory.GemaU8;
                    break;
                default:
                    log.Add("Unknown SPARTE: [" + row.Abrechnungssparte + "]", EnumLogLevel.ErrorThreatLevelYellow, LogMsgType.UnkownValue);
                    newHeader.Section = EnumCopyrightClearingCategory.notSet;
                    break;
            }

            newHeader.Segment = row.Segmentnummer;
            newHeader.Society = gema;

            return newHeader;
        }

        /// <summary>
        /// The beneficiary id joins the statement number and name. The comparer below matches on
        /// accounts, names and role, not on this id.
        /// </summary>
        private GemaEaUBeneficiary GetBeneficiaryFromRow(EaUMusicSelectionCsvStructure row)
        {
            return new GemaEaUBeneficiary(row.Abrechnungsnummer.ToString() + " | " + row.Berechtigter)
            {
                Hkto = row.HauptKontonummer,
                HktoName = row.Berechtigter,
                Role = row.Beteiligtenrolle,
                Ykto = row.UeberKontonummer,
                YktoName = row.NameUeberKontonummer
            };
        }

        /// <summary>
        /// Copies amount, currency, share, counts, creators and work identity from the row into a
        /// work whose id joins statement number, beneficiary name and title.
        /// </summary>
        private GemaEaUWork GetWorkFromRow(EaUMusicSelectionCsvStructure row, Log log)
        {
            return new GemaEaUWork(row.Abrechnungsnummer.ToString() + " | " + row.Berechtigter + " | " + row.Titel)
            {
                Amount = row.Anteilbetrag,
                ArrangerName = row.Bearbeiter,
                ComposerName = row.Komponist,
                Currency = row.Waehrung,
                Factor = row.Bewertungsfaktor,
                MusicType = row.Gattung,
                Share = row.AnteileInProzent,
                ShowCountExtrapolated = row.AuffuehrungenHochgerechnet,
                ShowCountWeighted = row.AuffuehrungenGewichtet,
                ShowCountReal = Convert.ToInt32(row.AuffuehrungenReal),
                WorkNumber = row.Werknummer,
                WorkTitle = row.Titel,
                WorkVersionNumber = row.Werkfassung
            };
        }

        private double GetSign(string vorzeichenAnteilbetrag, Log log)
        {
            if (string.IsNullOrWhiteSpace(vorzeichenAnteilbetrag) || vorzeichenAnteilbetrag.Equals("C", StringComparison.OrdinalIgnoreCase))
                return 1;
            else if (vorzeichenAnteilbetrag.Equals("D", StringComparison.OrdinalIgnoreCase))
                return -1;
            else
            {
                log.Add("Unknown Vorzeichen Anteilbetrag [" + vorzeichenAnteilbetrag + "].", EnumLogLevel.ErrorThreatLevelYellow, LogMsgType.UnkownValue);
                return 1;
            }
        }

        /// <summary>
        /// Treats two headers as equal when their sections match and each of report name, society,
        /// begin value, end value and segment is either null on both sides or equal. This decides
        /// which rows share one header.
        /// </summary>
        private class EqualityComparerGemaEaU : IEqualityComparer<GemaEaU>
        {
            public bool Equals(GemaEaU x, GemaEaU y)
            {
                if (x == null && y == null)
                    return true;
                else if (x == null || y == null)
                    return false;
                else if (!x.Section.Equals(y.Section))
                    return false;
                else if ((x.ReportName != null || y.ReportName != null)
                    && !(x.ReportName?.Equals(y.ReportName) ?? false))
                    return false;
                else if ((x.Society != null || y.Society != null)
                    && !(x.Society?.Equals(y.Society) ?? false))
                    return false;
                else if ((x.Begin != null || y.Begin != null)
                    && !(x.Begin?.Value.Equals(y.Begin?.Value) ?? false))
                    return false;
                else if ((x.End != null || y.End != null)
                    && !(x.End?.Value.Equals(y.End?.Value) ?? false))
                    return false;
                else if ((x.Segment != null || y.Segment != null)
                    && x.Segment?.Equals(y.Segment) != true)
                    return false;
                else
                    return true;
            }

            /// <summary>
            /// Mixes the section, report name, society, begin, end and segment hashes, starting at
            /// 17 and multiplying by 23 at each step. A null header hashes to 0.
            /// </summary>
            public int GetHashCode(GemaEaU obj)
            {
                if (obj == null) return 0;
                int hashCode = 17;
                hashCode = (hashCode * 23) + obj.Section.GetHashCode();
                hashCode = (hashCode * 23) + obj.ReportName?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.Society?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.Begin?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.End?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.Segment?.GetHashCode() ?? 0;
                return hashCode;
            }
        }

        /// <summary>
        /// Beneficiaries are equal when the main account, its name, the upper account, its name and
        /// the role each match or are null on both sides. This rule merges rows of one header into
        /// a single beneficiary.
        /// </summary>
        private class EqualityComparerGemaEaUBeneficiary : IEqualityComparer<GemaEaUBeneficiary>
        {
            public bool Equals(GemaEaUBeneficiary x, GemaEaUBeneficiary y)
            {
                if (x == null && y == null)
                    return true;
                else if (x == null || y == null)
                    return false;
                else if ((x.Hkto != null || y.Hkto != null)
                    && x.Hkto?.Equals(y.Hkto) != true)//check HKTO
                    return false;
                else if ((x.HktoName != null || y.HktoName != null)
                    && !(x.HktoName?.Equals(y.HktoName) ?? false))//check HKTON
                    return false;
                else if ((x.Ykto != null || y.Ykto != null)
                    && x.Ykto?.Equals(y.Ykto) != true)//check YKTO
                    return false;
                else if ((x.YktoName != null || y.YktoName != null)
                    && !(x.YktoName?.Equals(y.YktoName) ?? false))//check YKTON
                    return false;
                else if ((x.Role != null || y.Role != null)
                    && x.Role?.Equals(y.Role) != true)//check ROLE
                    return false;
                else
                    return true;
            }

            /// <summary>
            /// Combines the same five fields with the same 17 and 23 scheme as the header comparer.
            /// A null beneficiary hashes to 0.
            /// </summary>
            public int GetHashCode(GemaEaUBeneficiary obj)
            {
                if (obj == null) return 0;
                int hashCode = 17;
                hashCode = (hashCode * 23) + obj.Hkto?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.HktoName?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.Ykto?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.YktoName?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + obj.Role?.GetHashCode() ?? 0;
                return hashCode;
            }
        }
    }
}
