/*
 * Turns a semicolon-separated GEMA EA-U statement into header, beneficiary and work objects,
 * checking the header row first in CanYou. Do parses the rows, builds three objects from each row,
 * and merges rows that belong to the same header and beneficiary through two private equality
 * comparers. The result is a three-level tree: header, then beneficiaries, then works. A single
 * society object is shared by every header. ResultStatus later walks that tree in a datastore to
 * count works and total the amounts per currency.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalsaLin.CSV;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using GemaStatementParser.Model;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Classes.SocietySpecific;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;

namespace GemaStatementParser.General.GEMA
{
    public class ConvertGemaEaU2018 : ISocietyStatementParser
    {
        #region Public Properties

        public string Name => "GEMA EA-U 2018";

        public string Description => "GEMA Einzelaufstellung für Unterhaltungsmusik (U, UD) ab 2018";
        #endregion


        #region Public Methods

        public bool? CanYou(List<string> rows, Log log)
        {
            // A header row plus at least one data row is required, so one or zero rows can never
            // match.
            if (rows == null || rows.Count < 2) return false;

            // The two accepted header lines match column for column except at the 21st column,
            // which is NHKTO in one and NAME in the other.
            HashSet<string> firstRowVariants = new HashSet<string>()
            {
                "\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";\"WERKNR\";\"WERKFA\";\"GRPKZ\";\"VERS\";\"TITEL\";\"RESERVE1\";\"KOMPO\";\"BEARB\";\"GAT\";\"OPUS\";\"RESERVE2\";\"NHKTO\";\"QUVON\";\"QUBIS\";\"JAHR\";\"BEW\";\"NUTZ\";\"MKZ\";\"BEW-HA\";\"FLA\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";\"RESERVE3\";\"KOMMP\";\"WAEHRUNG\";\"VORZ-NUTZ\";\"VORZ-MKZ\";\"ANTEIL-PROZ\";\"WRBKZ\";\"RESERVE4\";\"SEG\";\"AUFF.\";\"GEW.AUFF.\";\"HG.AUFF.\";\"KAPP.%\";\"NYKTO\";\"NUKTO\";\"FAKT\";",
                // NAME instead of NHKTO
                "\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";\"WERKNR\";\"WERKFA\";\"GRPKZ\";\"VERS\";\"TITEL\";\"RESERVE1\";\"KOMPO\";\"BEARB\";\"GAT\";\"OPUS\";\"RESERVE2\";\"NAME\";\"QUVON\";\"QUBIS\";\"JAHR\";\"BEW\";\"NUTZ\";\"MKZ\";\"BEW-HA\";\"FLA\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";\"RESERVE3\";\"KOMMP\";\"WAEHRUNG\";\"VORZ-NUTZ\";\"VORZ-MKZ\";\"ANTEIL-PROZ\";\"WRBKZ\";\"RESERVE4\";\"SEG\";\"AUFF.\";\"GEW.AUFF.\";\"HG.AUFF.\";\"KAPP.%\";\"NYKTO\";\"NUKTO\";\"FAKT\";",
            };
            // Only the first row is checked, and it must match one variant exactly under ordinal
            // comparison. Extra spaces, different quoting or a missing trailing semicolon all give
            // false.
            if (firstRowVariants.Contains(rows[0], StringComparer.Ordinal)) return true;

            return false;
        }

        public List<ItemBase> Do(List<string> rows, Log log, BackgroundWorker worker = null)
        {
            if (rows == null || rows.Count < 2) return null;

            // The error count is taken before parsing so that errors already in the log do not
            // count as parse failures.
            int logErrorCountInitial = log.CountByType(EnumLogLevel.Error);
            List<EaUMusic2018CsvStructure> entries = CsvParser.Parse<EaUMusic2018CsvStructure>(rows, EA_Base.SEP.ToCharArray(),
            true, true, log);
            // Any new error logged during parsing makes the whole statement fail with null rather
            // than a partial result.
            if (logErrorCountInitial < log.CountByType(EnumLogLevel.Error)) return null;
            int rowCount = entries.Count;

            int lastProgressReport = 0;
            int counter = 0;
            // These comparers define when two rows describe the same header or the same
            // beneficiary. Without them, the dictionary and sets would use the objects' own
            // equality.
            EqualityComparerGemaEaU equalityComparerGemaEaU = new EqualityComparerGemaEaU();
            EqualityComparerGemaEaUBeneficiary equalityComparerGemaEaUBeneficiary = new EqualityComparerGemaEaUBeneficiary();
            // Each distinct header maps to the set of its distinct beneficiaries. This set exists
            // only for de-duplication, alongside the header's own Beneficiaries list.
            Dictionary<GemaEaU, HashSet<GemaEaUBeneficiary>> gemaEaUDictionary = new Dictionary<GemaEaU, HashSet<GemaEaUBeneficiary>>(equalityComparerGemaEaU);
            // Every header gets this same instance. Because the header comparer checks Society,
            // headers from different rows can compare equal.
            CopyrightCollectingSociety gema = new CopyrightCollectingSociety("GEMA");
            gema.SocietyCode = 35;

            foreach (EaUMusic2018CsvStructure row in entries)
            {
                // ReportProgress to worker
                if (worker != null)
                {
                    // The counter only advances when a worker is supplied, because it is used only
                    // for progress.
                    counter++;
                    // Progress is rounded to a whole percent and reported only when it changes.
                    // For example, row 3 of 200 gives 1.5, which Convert.ToInt32 rounds to even,
                    // giving 2.
                    int progress = Convert.ToInt32(((double)counter / rowCount) * 100);
                    if (progress != lastProgressReport)
                    {
                        lastProgressReport = progress;
                        worker.ReportProgress(lastProgressReport);
                    }
                }

                // extract data from row
                GemaEaU headerFromRow = GetHeaderFromRow(row, gema, log);
                GemaEaUBeneficiary beneficiaryFromRow = GetBeneficiaryFromRow(row);
                GemaEaUWork workFromRow = GetWorkFromRow(row, log);

                // add data. handle duplicate entries
                if (!gemaEaUDictionary.TryGetValue(headerFromRow, out HashSet<GemaEaUBeneficiary> beneficiaries))
                {
                    // no entry yet -> new entry
                    beneficiaries = new HashSet<GemaEaUBeneficiary>(equalityComparerGemaEaUBeneficiary);
                    // The first header seen for a key becomes the stored object that later rows
                    // merge into.
                    gemaEaUDictionary.Add(headerFromRow, beneficiaries);
                }
                else
                {
                    // entry present. use -> existing entry
                    HashSet<GemaEaU> keys = gemaEaUDictionary.Keys.ToHashSet(equalityComparerGemaEaU);
                    // The row's freshly built header is swapped for the instance already stored as
                    // the key. New beneficiaries are then attached to the object that is returned,
                    // not to a throwaway copy.
                    keys.TryGetValue(headerFromRow, out headerFromRow);
                }

                if (!beneficiaries.TryGetValue(beneficiaryFromRow, out GemaEaUBeneficiary beneficiary))
                {
                    // add entry
                    headerFromRow.Beneficiaries.Add(beneficiaryFromRow);
                    beneficiaries.Add(beneficiaryFromRow);
                }
                else
                {
                    // ignore new entry. use already-known object
                    beneficiaryFromRow = beneficiary;
                }

                // A row with this work number is not kept as a work. Its amount and currency are
                // stored on the beneficiary instead, and a later such row for the same beneficiary
                // replaces the earlier values.
                if (workFromRow.WorkNumber.Equals(9999999999L))
                {
                    beneficiaryFromRow.OutageExtraAmount = workFromRow.Amount;
                    beneficiaryFromRow.OutageExtraCurrency = workFromRow.Currency;
                }
                else
                {
                    beneficiaryFromRow.Works.Add(workFromRow);
                }
            }

            List<ItemBase> ol = new List<ItemBase>();
            // Only headers are returned directly. Beneficiaries and works are reachable through
            // each header's Beneficiaries and each beneficiary's Works.
            foreach (GemaEaU gemaEaU in gemaEaUDictionary.Keys)
                ol.Add(gemaEaU);
            // The shared society object is appended after all headers.
            ol.Add(gema);

            return ol;
        }

        public string ResultStatus(ItemBaseDatastore dataStore)
        {
            HashSet<string> works = new HashSet<string>();
            Dictionary<string, double> currencies = new Dictionary<string, double>();


            foreach (GemaEaU gemaEaU in dataStore.Get<GemaEaU>())
            {
                foreach (GemaEaUBeneficiary beneficiary in gemaEaU.Beneficiaries)
                {
                    foreach (GemaEaUWork work in beneficiary.Works)
                    {
                        // Works are keyed by number, a zero-padded three-digit version and title,
                        // so a work paid to several beneficiaries counts once. For example, work
                        // 123 version 5 gives "123-005 | title".
                        works.Add(work.WorkNumber.ToString() + "-" + work.WorkVersionNumber.ToString("000") + " | " + work.WorkTitle);
                        // Amounts with a blank currency are left out of the totals, but their
                        // works are still counted.
                        if (!string.IsNullOrWhiteSpace(work.Currency))
                        {
                            if (currencies.ContainsKey(work.Currency))
                                currencies[work.Currency] += work.Amount;
                            else
                                currencies.Add(work.Currency, work.Amount);
                        }
                    }

                    // Amounts stored on the beneficiary through the special work number are added
                    // to the same currency totals as ordinary works. A missing amount counts as 0.
                    if (!string.IsNullOrWhiteSpace(beneficiary.OutageExtraCurrency))
                    {
                        if (currencies.ContainsKey(beneficiary.OutageExtraCurrency))
                            currencies[beneficiary.OutageExtraCurrency] += beneficiary.OutageExtraAmount.GetValueOrDefault();
                        else
                            currencies.Add(beneficiary.OutageExtraCurrency, beneficiary.OutageExtraAmount.GetValueOrDefault());
                    }
                }
            }

            string euros = string.Empty;
            foreach (string currency in currencies.Keys)
                euros += currencies[currency].ToString("#,##0.00") + " " + currency + ", ";

            return "found " + works.Count.ToString() + " works that earned " + euros.Shorten(2);
        }
        #endregion


        #region Object Creation

        private GemaEaU GetHeaderFromRow(EaUMusic2018CsvStructure row, CopyrightCollectingSociety gema, Log log)
        {
            // The header's identity and report name both come from the statement number.
            GemaEaU ol = new GemaEaU(row.Abrechnungsnummer.ToString());
            // The start is the first day of the first month of the start quarter. For example,
            // quarter 2 gives month (2-1)*3+1 = 4, so April 1. A quarter outside 1 to 4 makes the
            // DateTime constructor throw.
            ol.Begin = new DateTimeValueWrapper(new DateTime(row.Abrechnungsjahr, (row.QuartalVon - 1) * 3 + 1, 1));
            // The end is the last day of the end quarter's last month. For example, quarter 3
            // gives month 9 and DaysInMonth gives 30, so September 30; quarter 1 in a leap year
            // ends on March 31.
            ol.End = new DateTimeValueWrapper(new DateTime(row.Abrechnungsjahr, (row.QuartalBis - 1) * 3 + 3, DateTime.DaysInMonth(row.Abrechnungsjahr, (row.QuartalBis - 1) * 3 + 3)));
            ol.ReportName = row.Abrechnungsnummer.ToString();
            // Only U1 and U2 map to a section. Any other value is logged as a warning and the
            // header is still built with notSet.
            switch (row.Abrechnungssparte)
            {
                case "U1":
                    ol.Section = EnumCopyrightClearingCategory.GemaU1;
                    break;
                case "U2":
                    ol.Section = EnumCopyrightClearingCategory.GemaU2;
                    break;
                default:
                    log.Add("Unknown SPARTE: [" + row.Abrechnungssparte + "]", EnumLogLevel.Warning, LogMsgType.UnkownValue);
                    ol.Section = EnumCopyrightClearingCategory.notSet;
                    break;
            }
            ol.Segment = row.Segmentnummer;
            ol.Society = gema;
            return ol;
        }

        private GemaEaUBeneficiary GetBeneficiaryFromRow(EaUMusic2018CsvStructure row)
        {
            // The identifier combines the statement number and the beneficiary name. It is not
            // used by the beneficiary comparer.
            GemaEaUBeneficiary ol = new GemaEaUBeneficiary(row.Abrechnungsnummer.ToString() + " | " + row.Berechtigter);
            ol.Hkto = row.HauptKontonummer;
            ol.HktoName = row.Berechtigter;
            ol.Role = row.Beteiligtenrolle;
            ol.Ykto = row.UeberKontonummer;
            ol.YktoName = row.NameUeberKontonummer;
            return ol;
        }

        private GemaEaUWork GetWorkFromRow(EaUMusic2018CsvStructure row, Log log)
        {
            GemaEaUWork ol = new GemaEaUWork(row.Abrechnungsnummer.ToString() + " | " + row.Berechtigter + " | " + row.Titel);
            // The share amount takes its sign from the sign column. For example, 12.5 with "D"
            // becomes -12.5.
            ol.Amount = row.Anteilbetrag * GetSign(row.VorzeichenAnteilbetrag, log);
            ol.ArrangerName = row.Bearbeiter;
            ol.ComposerName = row.Komponist;
            ol.Currency = row.Waehrung;
            ol.Factor = row.Bewertungsfaktor;
            ol.MusicType = row.Gattung;
            ol.Share = row.AnteileInProzent;
            ol.ShowCountExtrapolated = row.AuffuehrungenHochgerechnet;
            ol.ShowCountWeighted = row.AuffuehrungenGewichtet;
            ol.ShowCountReal = Convert.ToInt32(row.AuffuehrungenReal);
            ol.WorkNumber = row.Werknummer;
            ol.WorkTitle = row.Titel;
            ol.WorkVersionNumber = row.Werkfassung;
            return ol;
        }

        private double GetSign(string vorzeichenAnteilbetrag, Log log)
        {
            // A blank value or "C" in any case means positive.
            if (string.IsNullOrWhiteSpace(vorzeichenAnteilbetrag) || vorzeichenAnteilbetrag.Equals("C", StringComparison.OrdinalIgnoreCase))
                return 1;
            else
            if (vorzeichenAnteilbetrag.Equals("D", StringComparison.OrdinalIgnoreCase))
                return -1;
            else
            {
                // Unknown sign values are logged, and the amount is then treated as positive
                // instead of failing the row.
                log.Add("Unknown Vorzeichen Anteilbetrag [" + vorzeichenAnteilbetrag + "].", EnumLogLevel.Warning, LogMsgType.UnkownValue);
                return 1;
            }
        }

        /// <summary>
        /// Two headers are equal when section, report name, society, the Begin and End values, and
        /// segment all match. For each field, null on both sides counts as a match and null on only
        /// one side as a mismatch.
        /// </summary>
        private class EqualityComparerGemaEaU : IEqualityComparer<GemaEaU>
        {
            public bool Equals(GemaEaU x, GemaEaU y)
            {
                if (x == null && y == null) return true;
                if (x == null || y == null) return false;

                if (!x.Section.Equals(y.Section)) return false;

                if ((x.ReportName != null || y.ReportName != null) && !(x.ReportName?.Equals(y.ReportName) ?? false))
                    return false;

                if ((x.Society != null || y.Society != null) && !(x.Society?.Equals(y.Society) ?? false))
                    return false;

                // The wrapped date values are compared rather than the wrapper objects, since each
                // row creates new wrappers.
                if ((x.Begin != null || y.Begin != null) && !(x.Begin?.Value.Equals(y.Begin?.Value) ?? false))
                    return false;

                if ((x.End != null || y.End != null) && !(x.End?.Value.Equals(y.End?.Value) ?? false))
                    return false;

                if ((x.Segment != null || y.Segment != null) && !(x.Segment?.Equals(y.Segment) ?? false))
                    return false;

                return true;
            }

            public int GetHashCode(GemaEaU obj)
            {
                if (obj == null) return 0;

                // The fields are mixed in the same order that Equals checks them, starting from
                // seed 17 and using multiplier 23.
                int hash = 17;
                hash = hash * 23 + obj.Section.GetHashCode();
                hash = hash * 23 + obj.ReportName?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Society?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Begin?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.End?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Segment?.GetHashCode() ?? 0;
                return hash;
            }
        }

        /// <summary>
        /// Two beneficiaries are equal when the main account, its name, the parent account, its
        /// name and the role all match, with the same null rules as the header comparer. The
        /// identifier string is not compared, because it is unique per beneficiary anyway within
        /// one header.
        /// </summary>
        private class EqualityComparerGemaEaUBeneficiary : IEqualityComparer<GemaEaUBeneficiary>
        {
            public bool Equals(GemaEaUBeneficiary x, GemaEaUBeneficiary y)
            {
                if (x == null && y == null) return true;
                if (x == null || y == null) return false;

                if (x.Hkto != null || y.Hkto != null)
                {
                    if (!(x.Hkto?.Equals(y.Hkto) ?? false)) return false;
                }

                if ((x.HktoName != null || y.HktoName != null) && !(x.HktoName?.Equals(y.HktoName) ?? false))
                    return false;

                if (x.Ykto != null || y.Ykto != null)
                {
                    if (!(x.Ykto?.Equals(y.Ykto) ?? false)) return false;
                }

                if ((x.YktoName != null || y.YktoName != null) && !(x.YktoName?.Equals(y.YktoName) ?? false))
                    return false;

                if (x.Role != null || y.Role != null)
                {
                    if (!(x.Role?.Equals(y.Role) ?? false)) return false;
                }

                return true;
            }

            public int GetHashCode(GemaEaUBeneficiary obj)
            {
                if (obj == null) return 0;

                // The hash uses the same five fields that Equals compares.
                int hash = 17;
                hash = hash * 23 + obj.Hkto?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.HktoName?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Ykto?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.YktoName?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Role?.GetHashCode() ?? 0;
                return hash;
            }
        }
        #endregion
    }
}
