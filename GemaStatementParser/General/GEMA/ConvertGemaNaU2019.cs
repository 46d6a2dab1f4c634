/*
 * Converts the rows of a delimited statement export into a four-level object tree of header,
 * event, performance and work. CanYou accepts input only when its first row exactly matches one of
 * three known header lines. Do then parses the rows into typed records and reports progress if a
 * worker is given. Each record is split by the converter functions into one fresh object per
 * level. Value-based comparers merge objects whose fields are equal, so rows that share a header,
 * event or performance attach to a single stored instance. ResultStatus later walks the stored
 * headers to count performances and works.
 */
using GalsaLin.CSV;
using GalsaLin.Logging;
using GemaStatementParser.Model;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.ValueWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GemaStatementParser.General.GEMA
{
    public class ConvertGemaNaU2019 : ISocietyStatementParser
    {
        public string Name => "GEMA NA-U 2019";

        public string Description => "GEMA Nutzungsaufstellung für Unterhaltungsmusik (U, UD) ab 2019";

        public bool? CanYou(List<string> rows, Log log)
        {
            // A null list is rejected, and so is a list holding only a header with no data row.
            if (rows is null || rows.Count < 2) return false;

            // The three accepted header lines differ only in their trailing columns: the longest
            // ends with INTERPRET and REFKZ, the next drops REFKZ, and the shortest stops at ABR.
            HashSet<string> headerLines = new HashSet<string>();
            headerLines.Add("\"SA\";\"YKTO\";\"HKTO\";\"HNAME\";\"KOMPO\";\"BEARB\";\"TITEL\";\"WERK\";\"FAS\";\"SEG\";\"SPARTE\";\"DATUM_VON\";\"DATUM_BIS\";\"BEGINN\";\"ORT\";\"VA-Raum\";\"VERANST\";\"ABR\";\"ANZAHL\";\"MLEITER\";\"INTERPRET\";\"REFKZ\";");
            headerLines.Add("\"SA\";\"YKTO\";\"HKTO\";\"HNAME\";\"KOMPO\";\"BEARB\";\"TITEL\";\"WERK\";\"FAS\";\"SEG\";\"SPARTE\";\"DATUM_VON\";\"DATUM_BIS\";\"BEGINN\";\"ORT\";\"VA-Raum\";\"VERANST\";\"ABR\";\"ANZAHL\";\"MLEITER\";\"INTERPRET\";");
            headerLines.Add("\"SA\";\"YKTO\";\"HKTO\";\"HNAME\";\"KOMPO\";\"BEARB\";\"TITEL\";\"WERK\";\"FAS\";\"SEG\";\"SPARTE\";\"DATUM_VON\";\"DATUM_BIS\";\"BEGINN\";\"ORT\";\"VA-Raum\";\"VERANST\";\"ABR\";");

            // Only the first row is checked, by exact ordinal comparison, so any difference in
            // quoting, spacing or the trailing semicolon gives false. The method never returns
            // null despite its nullable type.
            if (headerLines.Contains(rows[0], StringComparer.Ordinal)) return true;
            else return false;
        }

        /// <summary>
        /// Returns only the top-level header objects; events, performances and works are reached
        /// through their Events, Performances and Works lists. Returns null for a null or too-short
        /// list, or when parsing logs an error.
        /// </summary>
        public List<ItemBase> Do(List<string> rows, Log log, BackgroundWorker worker = null)
        {
            if (rows is null || rows.Count < 2) return null;

            // Errors already in the log are counted first, so that only errors added by the parse
            // below cause the abort.
            int errorsOnEntry = log.CountByType(EnumLogLevel.Error);

            List<NaUMusic2019CsvStructure> rowdata = CsvParser.Parse<NaUMusic2019CsvStructure>(rows, NaUMusic2019CsvStructure.SEP.ToCharArray(), true, true, log);
            if (errorsOnEntry < log.CountByType(EnumLogLevel.Error)) return null;

            int maxRow = rowdata.Count;
            int curProgress = 0;
            int curRow = 0;
            EqualityComparerGemaNaU comparerU = new EqualityComparerGemaNaU();
            EqualityComparerGemaNaEventU comparerE = new EqualityComparerGemaNaEventU();
            EqualityComparerGemaNaPerformanceU comparerP = new EqualityComparerGemaNaPerformanceU();
            // Nested lookup per level: each header maps to its events, and each event maps to the
            // set of its performances. The comparers make keys match by field values rather than
            // by reference, which is what merges repeated rows.
            Dictionary<GemaNaU, Dictionary<GemaNaEventU, HashSet<GemaNaPerformanceU>>> classHierachy = new Dictionary<GemaNaU, Dictionary<GemaNaEventU, HashSet<GemaNaPerformanceU>>>(comparerU);

            foreach (NaUMusic2019CsvStructure row in rowdata)
            {
                // Progress is tracked only when a worker is supplied; otherwise curRow is never
                // advanced.
                if (!(worker is null))
                {
                    curRow++;
                    // Percentage of rows processed, rounded. For example, with 200 rows, row 3
                    // gives 1.5, which Convert.ToInt32 rounds to 2. Reporting only when the value
                    // changes limits the calls to one per distinct percentage.
                    int newProgress = Convert.ToInt32(Convert.ToDouble(curRow) / Convert.ToDouble(maxRow) * 100);

                    if (newProgress != curProgress)
                    {
                        curProgress = newProgress;
                        worker.ReportProgress(curProgress);
                    }
                }

                // Every row yields fresh objects for all four levels. Each Display string extends
                // the one above it, e.g. "ABR | DatumVon VARaum | Interpret | WerkTitel".
                GemaNaU curHeader = GetHeaderFromRow(row);
                GemaNaEventU curEvent = GetEventFromRow(row, curHeader.Display);
                GemaNaPerformanceU curPerformance = GetPerformanceFromRow(row, curEvent.Display);
                GemaNaWork curWork = GetWorkFromRow(row, curPerformance.Display);

                Dictionary<GemaNaEventU, HashSet<GemaNaPerformanceU>> curDict;
                // A header not seen before becomes a new key with an empty event map.
                if (!classHierachy.TryGetValue(curHeader, out curDict))
                {
                    curDict = new Dictionary<GemaNaEventU, HashSet<GemaNaPerformanceU>>(comparerE);
                    classHierachy.Add(curHeader, curDict);
                }
                else classHierachy.Keys.ToHashSet(comparerU).TryGetValue(curHeader, out curHeader);

                HashSet<GemaNaPerformanceU> curPerfo;
                // The same lookup one level down: a new event is added both to the stored header's
                // Events list and to the map, while a known event is replaced by its stored
                // instance.
                if (!curDict.TryGetValue(curEvent, out curPerfo))
                {
                    curPerfo = new HashSet<GemaNaPerformanceU>(comparerP);
                    curHeader.Events.Add(curEvent);
                    curDict.Add(curEvent, curPerfo);
                }
                else curDict.Keys.ToHashSet(comparerE).TryGetValue(curEvent, out curEvent);

                GemaNaPerformanceU storedPerformanceU = null;
                // HashSet.TryGetValue hands back the stored equal performance, so later works join
                // it instead of the duplicate built for this row.
                if (!curPerfo.TryGetValue(curPerformance, out storedPerformanceU))
                {
                    curEvent.Performances.Add(curPerformance);
                    curPerfo.Add(curPerformance);
                }
                else curPerformance = storedPerformanceU;

                // Works are never merged: each row adds one work, even if an identical one is
                // already present.
                curPerformance.Works.Add(curWork);
            }

            List<ItemBase> result = new List<ItemBase>();
            foreach (GemaNaU item in classHierachy.Keys) result.Add(item);
            return result;
        }

        /// <summary>
        /// Walks the headers in the datastore. eventCount sums the performances of each event, so
        /// it actually counts performances, while workCount sums the works across all of them.
        /// </summary>
        public string ResultStatus(ItemBaseDatastore datastore)
        {
            int eventCount = 0;
            int workCount = 0;
            foreach (GemaNaU header in datastore.Get<GemaNaU>())
            {
                foreach (GemaNaEventU e in header.Events)
                {
                    eventCount += e.Performances.Count;
                    foreach (GemaNaPerformanceU performance in e.Performances) workCount += performance.Works.Count;
                }
            }
            return $"found {eventCount} events with a sum of {workCount} accounted works.";

        }

        #region Converter Functions
        private GemaNaWork GetWorkFromRow(NaUMusic2019CsvStructure row, string displayPrefix)
        {
            GemaNaWork output = new GemaNaWork(displayPrefix + " | " + row.WerkTitel);

            // Count mapping: values of 10000 or more are divided by 10000 (e.g. 30000 gives 3),
            // zero becomes 1, and anything else is kept as it is.
            if (row.Anzahl >= 10000) output.Count = row.Anzahl / 10000;
            else if (row.Anzahl == 0) output.Count = 1;
            else output.Count = row.Anzahl;
            output.NameOfArranger = row.NameBearbeiter;
            output.NameOfComposer = row.NameKomponist;
            output.ReferenceNumber = row.Referenzkennzeichen;
            output.WorkNumber = row.Werknummer;
            output.WorkTitle = row.WerkTitel;
            output.WorkVersionNumber = row.Werkfassung;

            return output;
        }

        private GemaNaEventU GetEventFromRow(NaUMusic2019CsvStructure row, string displayPrefix)
        {
            // The display text shows only the start date and the venue name, but equality also
            // considers the end date, organiser, place and segment.
            GemaNaEventU output = new GemaNaEventU(displayPrefix + " | " + row.DatumVon + " " + row.VARaum);

            output.Begin = new DateTimeValueWrapper(row.DatumVon);
            output.End = new DateTimeValueWrapper(row.DatumBis);
            output.NameOfOrganiser = row.Veranstalter;
            output.NameOfVenue = row.VARaum;
            output.PostalcodeAndCity = row.Ort;
            output.Segment = row.Segmentnummer;

            return output;
        }

        private GemaNaPerformanceU GetPerformanceFromRow(NaUMusic2019CsvStructure row, string displayPrefix)
        {
            GemaNaPerformanceU output = new GemaNaPerformanceU(displayPrefix + " | " + row.Interpret);

            output.NameOfBand = row.Interpret;
            output.NameOfBandleader = row.MusikalischerLeiter;
            output.StartTime = row.Beginn;

            return output;
        }

        private GemaNaU GetHeaderFromRow(NaUMusic2019CsvStructure row)
        {
            // ABR is used both as the constructor argument and as ReportName, so it takes part in
            // header equality.
            GemaNaU output = new GemaNaU(row.Abrechnung);

            output.Hkto = row.HauptKontonummer;
            output.HktoName = row.NameHauptKontonummer;
            output.ReportName = row.Abrechnung;
            output.Section = row.Sparte;
            output.Ykto = row.UeberKontonummer;

            return output;
        }
        #endregion
        #region EqualityComparers


        /// <summary>
        /// Headers are equal when Hkto, HktoName, ReportName, Section and Ykto all match; any other
        /// member is ignored.
        /// </summary>
        private class EqualityComparerGemaNaU : IEqualityComparer<GemaNaU>
        {
            public bool Equals(GemaNaU x, GemaNaU y)
            {
                if (x is null && y is null) return true;
                else if (x is null || y is null) return false;

                if (x.Hkto != y.Hkto) return false;
                else if (x.HktoName != y.HktoName) return false;
                else if (x.ReportName != y.ReportName) return false;
                else if (x.Section != y.Section) return false;
                else if (x.Ykto != y.Ykto) return false;
                else return true;
            }

            /// <summary>
            /// Combines the same five fields with seed 17 and factor 23, so equal headers give
            /// equal hashes.
            /// </summary>
            public int GetHashCode(GemaNaU obj)
            {
                if (obj is null) return 0;
                int hash = 17;
                hash = hash * 23 + obj.Hkto?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.HktoName?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.ReportName?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Section?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Ykto?.GetHashCode() ?? 0;
                return hash;
            }
        }

        /// <summary>
        /// Events match on Begin, End, organiser, venue, place and segment. Begin and End go
        /// through object.Equals, so the wrappers' own Equals decides whether they match.
        /// </summary>
        private class EqualityComparerGemaNaEventU : IEqualityComparer<GemaNaEventU>
        {
            public bool Equals(GemaNaEventU x, GemaNaEventU y)
            {
                if (x is null && y is null) return true;
                else if (x is null || y is null) return false;

                if (!object.Equals(x.Begin, y.Begin)) return false;
                else if (!object.Equals(x.End, y.End)) return false;
                else if (x.NameOfOrganiser != y.NameOfOrganiser) return false;
                else if (x.NameOfVenue != y.NameOfVenue) return false;
                else if (x.PostalcodeAndCity != y.PostalcodeAndCity) return false;
                else if (x.Segment != y.Segment) return false;
                else return true;
            }

            public int GetHashCode(GemaNaEventU obj)
            {
                if (obj is null) return 0;
                int hash = 17;
                hash = hash * 23 + obj.Begin?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.End?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.NameOfOrganiser?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.NameOfVenue?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.PostalcodeAndCity?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.Segment?.GetHashCode() ?? 0;
                return hash;
            }
        }

        /// <summary>
        /// Performances match on band, band leader and start time only, so one band playing twice
        /// at different times stays two performances.
        /// </summary>
        private class EqualityComparerGemaNaPerformanceU : IEqualityComparer<GemaNaPerformanceU>
        {
            public bool Equals(GemaNaPerformanceU x, GemaNaPerformanceU y)
            {
                if (x is null && y is null) return true;
                else if (x is null || y is null) return false;

                if (x.NameOfBand != y.NameOfBand) return false;
                else if (x.NameOfBandleader != y.NameOfBandleader) return false;
                else if (x.StartTime != y.StartTime) return false;
                else return true;
            }

            public int GetHashCode(GemaNaPerformanceU obj)
            {
                if (obj is null) return 0;
                int hash = 17;
                hash = hash * 23 + obj.NameOfBand?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.NameOfBandleader?.GetHashCode() ?? 0;
                hash = hash * 23 + obj.StartTime?.GetHashCode() ?? 0;
                return hash;
            }
        }
        #endregion


    }
}
