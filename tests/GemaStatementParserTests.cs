/*
 * Tests that write GEMA statement files into a temporary folder, add them to the shared
 * Controller, run Parse, and then check the ResultSet and ResultStatus of the matching
 * SocietyStatementParserItem. The constructor and Dispose both empty ParserItems, so each test
 * sees only its own files. Because xUnit makes a new instance for every test, each test also gets
 * its own folder. The last test passes the parsed NA-U data through NaConverterManagerDataCache
 * and checks the concerts, artists and works it builds from that data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Classes.SocietySpecific;
using BelnoLin.Individuals;
using GalsaLin.Events;
using GalsaLin.Logging;
using GemaStatementParser;
using GemaStatementParser.Converter;
using GemaStatementParser.General;
using Xunit;

namespace Tests
{
    // The GEMA statement parser (001) as the plug-in uses it: the Controller (Async false) adds the files,
    // SocietyStatementParserItem finds the parser by the header line, Parse fills the ResultSet.
    // All tests share the Controller singleton, so they stay in this one class (run one after another).
    public class GemaStatementParserTests : IDisposable
    {
        /// <summary>
        /// The NA-U header has 22 fields and a trailing ';'. The parser is chosen by this header
        /// line, so a header that differs may leave the file with no parser, as the unknown.csv
        /// case shows.
        /// </summary>
        const string NaHeader = "\"SA\";\"YKTO\";\"HKTO\";\"HNAME\";\"KOMPO\";\"BEARB\";\"TITEL\";\"WERK\";\"FAS\";\"SEG\";\"SPARTE\";\"DATUM_VON\";\"DATUM_BIS\";\"BEGINN\";\"ORT\";\"VA-Raum\";\"VERANST\";\"ABR\";\"ANZAHL\";\"MLEITER\";\"INTERPRET\";\"REFKZ\";";
        /// <summary>
        /// The EA-U 2018 header has 49 fields, matching n = 49 in its test. The Row indexes there
        /// are 0-based positions in this list: for example, 31 is BETRAG, 32 is VORZ, 38 is
        /// ANTEIL-PROZ and 42 is AUFF.
        /// </summary>
        const string EaU2018Header = "\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";\"WERKNR\";\"WERKFA\";\"GRPKZ\";\"VERS\";\"TITEL\";\"RESERVE1\";\"KOMPO\";\"BEARB\";\"GAT\";\"OPUS\";\"RESERVE2\";\"NHKTO\";\"QUVON\";\"QUBIS\";\"JAHR\";\"BEW\";\"NUTZ\";\"MKZ\";\"BEW-HA\";\"FLA\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";\"RESERVE3\";\"KOMMP\";\"WAEHRUNG\";\"VORZ-NUTZ\";\"VORZ-MKZ\";\"ANTEIL-PROZ\";\"WRBKZ\";\"RESERVE4\";\"SEG\";\"AUFF.\";\"GEW.AUFF.\";\"HG.AUFF.\";\"KAPP.%\";\"NYKTO\";\"NUKTO\";\"FAKT\";";
        /// <summary>
        /// The selection layout has 44 fields. Compared with the 2018 header it has no ZAEHLER,
        /// NENNER, VORZ, VORZ-NUTZ or VORZ-MKZ, and ANTEILPROZ has no hyphen, so BETRAG moves to
        /// index 29, WAEHRUNG to 32, ANTEILPROZ to 33 and SEG to 36.
        /// </summary>
        const string EaUSelectionHeader = "\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";\"WERKNR\";\"WERKFA\";\"GRPKZ\";\"VERS\";\"TITEL\";\"RESERVE1\";\"KOMPO\";\"BEARB\";\"GAT\";\"OPUS\";\"RESERVE2\";\"NHKTO\";\"QUVON\";\"QUBIS\";\"JAHR\";\"BEW\";\"NUTZ\";\"MKZ\";\"BEW-HA\";\"FLA\";\"BETRAG\";\"RESERVE3\";\"KOMMP\";\"WAEHRUNG\";\"ANTEILPROZ\";\"WRBKZ\";\"RESERVE4\";\"SEG\";\"AUFF.\";\"GEW.AUFF.\";\"HG.AUFF.\";\"KAPP.%\";\"NYKTO\";\"NUKTO\";\"FAKT\";";
        /// <summary>
        /// The foreign (Ausland) layout has 47 fields. The row builder fills LBC (14), FINAME (17),
        /// DC (19), VLAND (22), GBE (24), GNV (25), BETRAG (32), VORZ (33), OABRENR (36), OZAT
        /// (37), PADB (45) and PADE (46).
        /// </summary>
        const string EaAuslandHeader = "\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";\"WERKNR\";\"WERKFA\";\"SNR\";\"RESERVE 1\";\"TITEL\";\"LBC\";\"KOMPO\";\"BEARB\";\"FINAME\";\"KATNR\";\"DC\";\"LFD\";\"RESERVE 2\";\"VLAND\";\"ABRECKZ\";\"GBE\";\"GNV\";\"LINKNR\";\"FLMTIT\";\"NETTO\";\"RESERVE 3\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";\"RESERVE 4\";\"RVNV\";\"OABRENR\";\"OZAT\";\"RESERVE 5\";\"RESERVE 6\";\"WAEHRUNG\";\"AVWNR\";\"NYKTO\";\"NHKTO\";\"NUKTO\";\"PADB\";\"PADE\";";

        // one NA-U statement: two rows for one performance at a Berlin club (second work counted 20000 = 2x),
        // one row for the same band in Hamburg the next day (ANZAHL 0 counts once)
        static readonly string[] NaRows =
        {
            NaHeader,
            "2;4711;123456;\"Muster Band GbR\";\"Meier, Hans\";\"\";\"Mein Lied\";12345678;1;5;\"U\";\"15.03.2019\";\"15.03.2019\";\"20:00\";\"10115 Berlin\";\"Club Beispiel\";\"Konzert GmbH\";\"NA 2019 U\";1;\"Meier, Hans\";\"Muster Band\";\"R1\";",
            "2;4711;123456;\"Muster Band GbR\";\"Schulz, Eva\";\"Meier, Hans\";\"Zweites Lied\";87654321;0;5;\"U\";\"15.03.2019\";\"15.03.2019\";\"20:00\";\"10115 Berlin\";\"Club Beispiel\";\"Konzert GmbH\";\"NA 2019 U\";20000;\"Meier, Hans\";\"Muster Band\";\"R2\";",
            "2;4711;123456;\"Muster Band GbR\";\"Meier, Hans\";\"\";\"Mein Lied\";12345678;1;5;\"U\";\"16.03.2019\";\"16.03.2019\";\"21:00\";\"20095 Hamburg\";\"Halle Nord\";\"Konzert GmbH\";\"NA 2019 U\";0;\"Meier, Hans\";\"Muster Band\";\"R3\";",
        };

        /// <summary>
        /// Each test instance gets its own folder, named with a fresh GUID, so files from different
        /// tests never share a path. Dispose deletes the folder.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "GemaStatementParserTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is the process-wide singleton. Its ParserItems, ParserLog and event subscribers
        /// outlive each test, which is why the tests clean up and compare log counts against a
        /// baseline.
        /// </summary>
        readonly Controller _controller = Controller.Instance;

        /// <summary>
        /// de-DE matters in two places: German amounts such as "1.234,56" must parse, and
        /// ResultStatus prints sums as "118,45".
        /// </summary>
        public GemaStatementParserTests()
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Directory.CreateDirectory(_dir);
            // With Async set to false, the tests can read results right after Parse returns.
            _controller.Async = false;
            // ToList takes a snapshot first, so removing items does not change the collection
            // while it is being enumerated.
            foreach (var item in _controller.ParserItems.ToList()) _controller.RemoveParserItem(item);
        }

        public void Dispose()
        {
            // Emptying ParserItems again keeps this test's items out of the next test, because
            // that test uses the same Controller.
            foreach (var item in _controller.ParserItems.ToList()) _controller.RemoveParserItem(item);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// WriteAllLines writes UTF-8 without a byte-order mark. The umlaut checks therefore write
        /// their own files with an explicit encoding.
        /// </summary>
        string Write(string name, params string[] lines)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        // a data row of n fields (numbers unquoted, texts quoted as GEMA writes them) with a trailing ';'
        static string Row(int n, params object[] positionsAndValues)
        {
            var fields = Enumerable.Repeat("", n).ToArray();
            for (int i = 0; i < positionsAndValues.Length; i += 2) fields[(int)positionsAndValues[i]] = positionsAndValues[i + 1].ToString();
            return string.Join(";", fields) + ";";
        }

        /// <summary>
        /// Parse runs over every listed item. Single finds the item for this path and throws if the
        /// path is listed twice or not at all.
        /// </summary>
        SocietyStatementParserItem AddAndParse(string path)
        {
            _controller.AddGemaStatementFiles(new[] { path });
            _controller.Parse();
            return _controller.ParserItems.Single(x => x.FullFilename == path);
        }

        /// <summary>
        /// The file is added twice, along with a second file that is removed before parsing. This
        /// checks that duplicates are dropped, that order is kept, and that only the remaining item
        /// is parsed.
        /// </summary>
        [Fact]
        public void NaU2019_AddRemoveParse_BuildsEventsPerformancesWorks()
        {
            string na = Write("NA_U_2019.csv", NaRows);
            // This second file has the same header and first row, so it would also be recognised.
            // Removing it shows that a removed item is not parsed.
            string other = Write("other.csv", NaRows[0], NaRows[1]);
            var finished = new List<bool>();
            // The handler records the boolean that every ParserFinished raise carries. Last()
            // checks the most recent one.
            EventHandler<EventArgs<bool>> handler = (s, e) => finished.Add(e.theArgument);
            _controller.ParserFinished += handler;
            try
            {
                // na is passed twice. The next assert shows that only its first occurrence is
                // kept, ahead of other.
                _controller.AddGemaStatementFiles(new[] { na, other, na });
                Assert.Equal(new[] { na, other }, _controller.ParserItems.Select(x => x.FullFilename));
                _controller.RemoveParserItem(_controller.ParserItems.Single(x => x.FullFilename == other));
                _controller.Parse();
            }
            finally { _controller.ParserFinished -= handler; }

            var item = Assert.Single(_controller.ParserItems);
            Assert.True(finished.Last());
            Assert.Equal("GEMA NA-U 2019", item.Parser.Name);
            var naU = Assert.Single(item.ResultSet.Get<GemaNaU>());
            Assert.Equal(("NA 2019 U", "U", 4711, 123456, "Muster Band GbR"), (naU.ReportName, naU.Section, naU.Ykto.Value, naU.Hkto.Value, naU.HktoName));
            Assert.Equal(new[] { ("Club Beispiel", "10115 Berlin", new DateTime(2019, 3, 15)), ("Halle Nord", "20095 Hamburg", new DateTime(2019, 3, 16)) },
                naU.Events.Select(e => (e.NameOfVenue, e.PostalcodeAndCity, e.Begin.Value.Value)));
            Assert.All(naU.Events, e => Assert.Equal(("Konzert GmbH", 5), (e.NameOfOrganiser, e.Segment.Value)));

            var berlin = Assert.Single(naU.Events[0].Performances);
            Assert.Equal(("Muster Band", "Meier, Hans", "20:00"), (berlin.NameOfBand, berlin.NameOfBandleader, berlin.StartTime));
            // The order of Works follows the row order in the file. The version number comes from
            // FAS, and the reference number from REFKZ.
            Assert.Equal(new[] { ("Mein Lied", 12345678L, 1, 1.0, "Meier, Hans", "R1"), ("Zweites Lied", 87654321L, 0, 2.0, "Schulz, Eva", "R2") },
                berlin.Works.Select(w => (w.WorkTitle, w.WorkNumber.Value, w.WorkVersionNumber.Value, w.Count.Value, w.NameOfComposer, w.ReferenceNumber)));
            var hamburg = Assert.Single(naU.Events[1].Performances);
            Assert.Equal(("21:00", 1.0), (hamburg.StartTime, Assert.Single(hamburg.Works).Count.Value));

            // Three is the number of data rows here, not the sum of counts, which would be 1 + 2 +
            // 1 = 4.
            Assert.Equal("found 2 events with a sum of 3 accounted works.", item.ResultStatus);

            // umlauts: a file in code page 1252 (as GEMA writes it), and one with a byte-order mark, read by its mark
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // Code page 1252 needs the provider registered above. UTF8Encoding(true) writes a
            // byte-order mark. WebName keeps the two file names apart.
            foreach (var encoding in new[] { System.Text.Encoding.GetEncoding(1252), new System.Text.UTF8Encoding(true) })
            {
                string path = Path.Combine(_dir, encoding.WebName + ".csv");
                File.WriteAllLines(path, new[] { NaHeader, NaRows[1].Replace("10115 Berlin", "50667 Köln").Replace("Club Beispiel", "Südwind") }, encoding);
                // Each pass adds a new item, and AddAndParse parses everything listed.
                var umlauts = Assert.Single(AddAndParse(path).ResultSet.Get<GemaNaU>()).Events.Single();
                Assert.Equal(("Südwind", "50667 Köln"), (umlauts.NameOfVenue, umlauts.PostalcodeAndCity));
            }
        }

        [Fact]
        public void EaU2018_BuildsBeneficiaryWorksWithSignAndOutageFee()
        {
            // n must equal the 49 header fields, so each Row has the same number of fields as the
            // header.
            const int n = 49;
            // BETRAG is in cents and VORZ "D" negates it: 12345 with "C" becomes 123.45, and 1000
            // with "D" becomes -10.0. The third row has work number 9999999999 and is not kept as
            // a work. Its 500 becomes OutageExtraAmount 5.0. ANTEIL-PROZ 50000 becomes Share 50.0,
            // and AUFF. 30000 becomes ShowCountReal 3.
            string path = Write("EA_U_2018.csv", EaU2018Header,
                Row(n, 1, "\"U1\"", 2, 4711001, 5, 100, 6, 200, 8, 1, 9, 12345678, 10, 1, 13, "\"Mein Lied\"", 15, "\"Meier, Hans\"", 20, "\"Meier Hans\"",
                    21, 1, 22, 4, 23, 2018, 31, 12345, 32, "\"C\"", 35, "\"EUR\"", 38, 50000, 41, 5, 42, 30000, 46, "\"Verlag Y\""),
                Row(n, 1, "\"U1\"", 2, 4711001, 5, 100, 6, 200, 8, 1, 9, 87654321, 10, 0, 13, "\"Zweites Lied\"", 20, "\"Meier Hans\"",
                    21, 1, 22, 4, 23, 2018, 31, 1000, 32, "\"D\"", 35, "\"EUR\"", 41, 5, 46, "\"Verlag Y\""),
                Row(n, 1, "\"U1\"", 2, 4711001, 5, 100, 6, 200, 8, 1, 9, 9999999999, 13, "\"Ausfallzuschlag\"", 20, "\"Meier Hans\"",
                    21, 1, 22, 4, 23, 2018, 31, 500, 35, "\"EUR\"", 41, 5, 46, "\"Verlag Y\""));

            var item = AddAndParse(path);

            Assert.Equal("GEMA EA-U 2018", item.Parser.Name);
            var ea = Assert.Single(item.ResultSet.Get<GemaEaU>());
            // QUVON 1 to QUBIS 4 of JAHR 2018 gives 1 Jan to 31 Dec 2018. The ReportName comes
            // from ABRENR, and the segment from SEG. Society code 35 is not in the file.
            Assert.Equal((EnumCopyrightClearingCategory.GemaU1, "4711001", new DateTime(2018, 1, 1), new DateTime(2018, 12, 31), 5, 35),
                (ea.Section, ea.ReportName, ea.Begin.Value.Value, ea.End.Value.Value, ea.Segment.Value, ea.Society.SocietyCode.Value));
            // The statement refers to the same society object that the ResultSet holds once.
            Assert.Same(ea.Society, Assert.Single(item.ResultSet.Get<CopyrightCollectingSociety>()));
            var beneficiary = Assert.Single(ea.Beneficiaries);
            // One beneficiary is built for the shared HKTO, YKTO and BG values. Its names come
            // from NHKTO and NYKTO, and its role comes from BG.
            Assert.Equal(("Meier Hans", 200, 100, "Verlag Y", 1, 5.0, "EUR"),
                (beneficiary.HktoName, beneficiary.Hkto.Value, beneficiary.Ykto.Value, beneficiary.YktoName, beneficiary.Role.Value, beneficiary.OutageExtraAmount.Value, beneficiary.OutageExtraCurrency));
            Assert.Equal(new[] { (12345678L, 123.45, 50.0, 3), (87654321L, -10.0, 0.0, 0) },
                beneficiary.Works.Select(w => (w.WorkNumber, w.Amount, w.Share.Value, w.ShowCountReal.Value)));

            // The total is 123.45 - 10.00 + 5.00 outage = 118.45, printed with a German decimal
            // comma.
            Assert.Equal("found 2 works that earned 118,45 EUR", item.ResultStatus);
        }

        [Fact]
        public void EaUSelection_ReadsGermanAmountsAndQuarters()
        {
            // n must equal the 44 fields of the selection header.
            const int n = 44;
            // In this layout, amounts and shares are written as German decimal text rather than
            // whole cents: "1.234,56" becomes 1234.56 and "50,5" becomes 50.5. The outage row's
            // "7,50" becomes 7.5.
            string path = Write("EA_U_Auswahl.txt", EaUSelectionHeader,
                Row(n, 1, "\"U8\"", 2, 4711002, 6, 200, 8, 1, 9, 12345678, 10, 1, 13, "\"Mein Lied\"", 20, "\"Meier Hans\"",
                    21, 3, 22, 3, 23, 2019, 29, "1.234,56", 32, "\"EUR\"", 33, "50,5", 36, 8),
                Row(n, 1, "\"U8\"", 2, 4711002, 6, 200, 8, 1, 9, 9999999999, 13, "\"Ausfallzuschlag\"", 20, "\"Meier Hans\"",
                    21, 3, 22, 3, 23, 2019, 29, "7,50", 32, "\"EUR\"", 36, 8));

            var item = AddAndParse(path);

            Assert.Equal("GEMA EA-U Selection", item.Parser.Name);
            var ea = Assert.Single(item.ResultSet.Get<GemaEaU>());
            // Quarter 3 of 2019 gives 1 Jul to 30 Sep 2019. SPARTE "U8" maps to GemaU8, and SEG 8
            // becomes the segment.
            Assert.Equal((EnumCopyrightClearingCategory.GemaU8, new DateTime(2019, 7, 1), new DateTime(2019, 9, 30), 8, 35),
                (ea.Section, ea.Begin.Value.Value, ea.End.Value.Value, ea.Segment.Value, ea.Society.SocietyCode.Value));
            var beneficiary = Assert.Single(ea.Beneficiaries);
            var work = Assert.Single(beneficiary.Works);
            Assert.Equal((12345678L, 1234.56, 50.5, 7.5), (work.WorkNumber, work.Amount, work.Share.Value, beneficiary.OutageExtraAmount.Value));

            // The total is 1234.56 + 7.50 = 1242.06, printed as "1.242,06" under de-DE.
            Assert.Equal("found 1 works that earned 1.242,06 EUR", item.ResultStatus);
        }

        [Fact]
        public void EaAusland2019_BuildsLicenceesWithBillingSocietiesLicencorsWorks()
        {
            // n must equal the 47 fields of the foreign header.
            const int n = 47;
            // The fields that every row shares are fixed here, and VORZ is derived from cents: 100
            // gets "D" and anything else gets "C". The unboxing cast (int)cents works because
            // cents is always passed as an int literal.
            Func<object, object, object, object, object, object, object, object, string> row = (licencee, shortName, land, code, society, work, title, cents) =>
                Row(n, 1, 30, 2, 5001, 5, 100, 6, 200, 8, 1, 9, work, 10, 0, 13, title, 14, licencee, 17, shortName, 19, 20, 22, land, 23, "\"AB\"",
                    24, code, 25, society, 30, 50, 32, cents, 33, (int)cents == 100 ? "\"D\"" : "\"C\"", 36, 4001, 37, 20190815, 40, "\"EUR\"",
                    42, "\"Verlag Y\"", 43, "\"Meier Hans\"", 45, 201901, 46, 201906);
            // The first two rows share a licencee and differ in work. They end up as one licencee
            // with two works under one licencor, while the third row forms a second licencee.
            string path = Write("EA_Ausland_2019.csv", EaAuslandHeader,
                row("\"Radio France\"", "\"RADIOFR\"", 250, 58, "\"SACEM\"", 12345678, "\"Mein Lied\"", 2345),
                row("\"Radio France\"", "\"RADIOFR\"", 250, 58, "\"SACEM\"", 87654321, "\"Zweites Lied\"", 100),
                row("\"British Broadcasting\"", "\"BBC\"", 826, 52, "\"PRS\"", 12345678, "\"Mein Lied\"", 1000));

            var item = AddAndParse(path);

            Assert.Equal("Gema EA-Ausland 2019", item.Parser.Name);
            var ea = Assert.Single(item.ResultSet.Get<GemaEaAusland>());
            // PADB 201901 and PADE 201906 give 1 Jan to 30 Jun 2019. OZAT 20190815 becomes the
            // original payment date, and OABRENR 4001 becomes the original report name.
            Assert.Equal((EnumCopyrightClearingCategory.GemaAuslandAR, "5001", new DateTime(2019, 1, 1), new DateTime(2019, 6, 30), new DateTime(2019, 8, 15), "4001", 35),
                (ea.Section, ea.ReportName, ea.Begin.Value.Value, ea.End.Value.Value, ea.OriginalPaymentDate.Value.Value, ea.OriginalReportName, ea.Society.SocietyCode.Value));
            // ShortName comes from FINAME, LicenceeName from LBC, TisCode from VLAND, and
            // DistributionCategory from DC. The billing society's name and code come from GNV and
            // GBE.
            Assert.Equal(new[] { ("RADIOFR", "Radio France", "250", "20", "SACEM", 58), ("BBC", "British Broadcasting", "826", "20", "PRS", 52) },
                ea.Licencees.Select(l => (l.ShortName, l.LicenceeName, l.TisCode, l.DistributionCategory, l.BillingSociety.NameDisplay, l.BillingSociety.SocietyCode.Value)));
            // 2345 "C" becomes 23.45, 100 "D" becomes -1.0, and 1000 "C" becomes 10.0.
            Assert.Equal(new[] { new[] { 23.45, -1.0 }, new[] { 10.0 } },
                ea.Licencees.Select(l => Assert.Single(l.Licencors).Works.Select(w => w.Amount).ToArray()));
            Assert.All(ea.Licencees, l => Assert.Equal(("Meier Hans", 200, 1), (l.Licencors[0].HktoName, l.Licencors[0].Hkto.Value, l.Licencors[0].Role.Value)));

            // The total is 23.45 - 1.00 + 10.00 = 32.45.
            Assert.Equal("found 2 works that earned 32,45 EUR", item.ResultStatus);
        }

        [Fact]
        public void FilesThatCannotBeParsed_UnrecognisedOrUnreadableStayListed_MalformedRowLogsErrorAndImportsNothing()
        {
            // A header that matches no parser.
            string unknown = Write("unknown.csv", "\"A\";\"B\";", "1;2;");
            // This path is never written, so reading it fails.
            string missing = Path.Combine(_dir, "missing.csv");
            // Only the YKTO of the third row is broken. The header is still the NA-U one, so a
            // parser is found.
            string malformed = Write("malformed.csv", NaRows[0], NaRows[1], NaRows[2].Replace("2;4711;", "2;47x1;"));
            // The log belongs to the singleton and may already hold errors from earlier tests, so
            // only the increase is checked.
            int errorsBefore = _controller.ParserLog.CountByType(EnumLogLevel.Error);
            var finished = new List<bool>();
            EventHandler<EventArgs<bool>> handler = (s, e) => finished.Add(e.theArgument);
            _controller.ParserFinished += handler;
            try
            {
                _controller.AddGemaStatementFiles(new[] { unknown, missing, malformed });
                int errorsAfterReading = _controller.ParserLog.CountByType(EnumLogLevel.Error);
                Assert.Equal(errorsBefore + 1, errorsAfterReading); // the missing file
                _controller.Parse();
                // Parse must log at least one more error, which comes from the malformed row.
                Assert.True(_controller.ParserLog.CountByType(EnumLogLevel.Error) > errorsAfterReading);
            }
            finally { _controller.ParserFinished -= handler; }

            var items = _controller.ParserItems.ToList();
            Assert.Equal(new[] { unknown, missing, malformed }, items.Select(x => x.FullFilename));
            // Both the unreadable file and the unknown file report "Parser unavailable". The
            // malformed file is left out of this check because it does have a parser.
            Assert.Equal(new[] { "Parser unavailable", "Parser unavailable" }, items.Take(2).Select(x => x.ResultStatus));
            Assert.Null(items[0].Parser);
            Assert.Empty(items[0].PossibleParser);
            // PossibleParser is an empty list for a file that was read but not matched, and null
            // for a file that could not be read.
            Assert.Null(items[1].PossibleParser);
            Assert.Equal("GEMA NA-U 2019", items[2].Parser.Name);
            // The two valid rows of the malformed file are not imported either, so one bad row
            // leaves the whole file with no results.
            Assert.All(items, x => Assert.Equal(0, x.ResultSet.CountAll));
            // The error message quotes the bad value in square brackets.
            Assert.Contains(_controller.ParserLog.Data, x => x.Level == EnumLogLevel.Error && x.Message.Contains("[47x1]"));
            Assert.False(finished.Last()); // a parsable file is left unparsed
        }

        [Fact]
        public void NaConverter_TurnsParsedNaIntoConcertsArtistsAndWorks()
        {
            var item = AddAndParse(Write("NA_U_2019.csv", NaRows));

            // as the check program (003) turns the handed-on NA items into concerts
            var converter = new NaConverterManagerDataCache();
            // A separate log, so that converter messages are counted apart from ParserLog.
            var log = new Log();
            var gema = converter.CreateCopyrightCollectingSociety("GEMA");
            var performances = new List<LivePerformance>();
            foreach (var naU in item.ResultSet.GetAll.OfType<GemaNaU>())
                foreach (var naEvent in naU.Events)
                {
                    // -1 is passed as the row argument here. The call further down passes 4 and
                    // logs "row [5]".
                    var concert = converter.CreateLiveMusicEvent(naEvent.Begin, naEvent.End, naEvent.PostalcodeAndCity, naEvent.NameOfVenue, naEvent.NameOfOrganiser, -1, log);
                    foreach (var naPerformance in naEvent.Performances)
                    {
                        var artist = converter.CreateArtist(naPerformance.NameOfBand);
                        var performance = converter.CreateLivePerformance(artist, concert, naPerformance.StartTime);
                        performance.BandLeader = converter.CreateArtistPerson(naPerformance.NameOfBandleader);
                        performance.Setlist = new Setlist("setlist");
                        foreach (var work in naPerformance.Works)
                            for (var i = 0; i < work.Count; i++)
                                performance.Setlist.Works.Add(converter.CreateWork(work.WorkTitle, work.WorkNumber.Value, work.WorkVersionNumber.Value, artist, work.NameOfComposer, work.NameOfArranger, gema));
                        performances.Add(performance);
                    }
                }

            var data = converter.Data;
            // Data groups every created object by its type. The checks below count and compare
            // within each group.
            var concerts = data[typeof(LiveMusicEvent)].Cast<LiveMusicEvent>().ToList();
            Assert.Equal(new[] { ("Club Beispiel, 15.03.2019", "Berlin", "10115", "Konzert GmbH"), ("Halle Nord, 16.03.2019", "Hamburg", "20095", "Konzert GmbH") },
                concerts.Select(c => (c.NameDisplay, c.Venue.Address.City, c.Venue.Address.Postalcode, c.Organiser.NameDisplay)));
            var artist1 = (Artist)Assert.Single(data[typeof(Artist)]);
            // Both events have the same band name, so CreateArtist returns one Artist that holds
            // both performances.
            Assert.Equal(performances, artist1.Performances);
            // The performance name is band @ concert name. The "Last, First" bandleader text is
            // split into FirstName and LastName.
            Assert.Equal(("Muster Band @Club Beispiel, 15.03.2019", "20:00", "Hans", "Meier"),
                (performances[0].NameDisplay, performances[0].StartTime, performances[0].BandLeader.FirstName, performances[0].BandLeader.LastName));
            Assert.Equal(new[] { "Mein Lied", "Zweites Lied", "Zweites Lied" }, performances[0].Setlist.Works.Select(w => w.NameDisplay));
            Assert.Same(performances[0].Setlist.Works[0], Assert.Single(performances[1].Setlist.Works)); // one Work per GEMA number and version
            Assert.Equal(2, data[typeof(Work)].Count);
            // An author who appears as composer in one work and arranger in another is created
            // only once. The names are reordered to "First Last".
            Assert.Equal(new[] { "Hans Meier", "Eva Schulz" }, data[typeof(Author)].Select(a => a.NameDisplay));
            var second = performances[0].Setlist.Works[1];
            // The society work number joins the GEMA number and the version padded to three
            // digits: 87654321 and version 0 give "87654321-000".
            Assert.Equal(("87654321-000", "GEMA"), (second.WorkRegisteredWithSocieties[0].SocietyWorkNumber, second.WorkRegisteredWithSocieties[0].CopyrightCollectingSociety.NameDisplay));
            // The second work has both a composer and an arranger, so it gets one share for each,
            // in that order.
            Assert.Equal(new[] { EnumAuthorRole.Composer, EnumAuthorRole.Arranger }, second.AuthorWorkRightShares.Select(s => s.AuthorRole));
            Assert.Equal(0, log.Count);

            // the same artist at the same time is one performance; a concert without venue is not created
            Assert.Same(performances[0], converter.CreateLivePerformance(artist1, concerts[0], "20:00"));
            // A venue name that is only whitespace counts as missing, so no event is created and
            // an error is logged. The 4 passed as the row argument appears as [5] in the message.
            Assert.Null(converter.CreateLiveMusicEvent(concerts[0].Begin, concerts[0].End, "10115 Berlin", " ", "Konzert GmbH", 4, log));
            Assert.Equal("Unable to import row [5]. No venue name was given.", Assert.Single(log.Data).Message);
        }
    }
}
