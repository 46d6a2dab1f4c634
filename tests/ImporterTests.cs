/*
 * Tests the simple and hierarchical concert list importers by building Excel workbooks with NPOI
 * and Windows-1252 CSV files in a temporary folder, running an importer over them and comparing
 * what it produced with expected strings and parser log entries. xUnit creates a new instance for
 * each test, so the constructor and Dispose bracket every test. They fix the culture, enable code
 * page 1252 and delete the importers' configuration files both before and after. A test that needs
 * other settings loads a configuration, changes it and saves it before it constructs an importer.
 * Imported flattens an importer's Data into lines, so one assertion can compare a whole import.
 */
using BelnoLin.Classes;
using ConcertlistImporterDefaultGUI;
using ConcertlistImporterDefaultGUI.General;
using ConcertlistImporterExcelHierarchical.Model;
using CymeVik;
using GalsaLin.Logging;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using HierarchicalConfiguration = ConcertlistImporterExcelHierarchical.Configuration;
using SimpleConfiguration = ConcertlistImporterExcelSimple.Configuration;

namespace Tests
{
    public class ImporterTests : IDisposable
    {
        /// <summary>
        /// The 17 column titles of a concert sheet. Concerts writes them twice, so concerts start
        /// at zero-based row 2. The logs number rows from 1, so the second concert, at index 3, is
        /// reported as "line [4]".
        /// </summary>
        private static readonly object[] Header = "Datum;Zeit;Setliste;Event;Spielstätte;Straße;PLZ Ort;Land;Veranstalter;V-Straße;V-PLZ Ort;Art;Künstler;Bandleader;Referenz;Kommentar;Abgerechnet".Split(';');
        /// <summary>
        /// Each test instance gets its own new temp subdirectory, and Dispose deletes it with
        /// everything the test wrote into it.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("importer").FullName;

        /// <summary>
        /// Runs before every test because xUnit constructs a fresh instance per test method.
        /// </summary>
        public ImporterTests()
        {
            // Sets the culture on the running thread so that parsing and formatting during import
            // do not depend on the machine's culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Without this provider, Encoding.GetEncoding(1252) in Csv throws on .NET Core and
            // later.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            DeleteConfigurations(); // the importers load their configuration from beside their assembly: no leftovers
        }

        /// <summary>
        /// Runs after each test, whether it passed or failed.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(_dir, true);
            // Removes configurations a test saved, so the next test in this process starts from
            // the importers' defaults.
            DeleteConfigurations();
        }

        /// <summary>
        /// Builds one concert row in Header order: the date, a fixed start of 20:00, no event name,
        /// the country DE, a fixed organiser, the type, no artist, the bandleader, the reference
        /// R1, then the comment and settled columns. Because the artist cell is empty, the expected
        /// results name the artist after the workbook file (simple importer) or the artist folder
        /// (hierarchical importer). A null date, venue or postcode leaves that cell unwritten.
        /// </summary>
        private static object[] Concert(DateTime? date, string setlist, string venue, string postcodeCity, string comment = null, string street = "Hauptstraße 1", string settled = null)
            => new object[] { date, new TimeSpan(20, 0, 0), setlist, null, venue, street, postcodeCity, "DE", "Konzert GmbH", "Am Markt 2", "20095 Hamburg", "Konzert", null, "Meier, Hans", "R1", comment, settled };

        /// <summary>
        /// Returns a sheet named "Concerts" whose first two rows are the header, followed by the
        /// given rows, in the tuple form Workbook takes.
        /// </summary>
        private static (string, object[][]) Concerts(params object[][] rows) => ("Concerts", new[] { Header, Header }.Concat(rows).ToArray());

        /// <summary>
        /// Writes an .xlsx file with one sheet per tuple and returns the path, so a call can be
        /// used inline. Null entries create no cell. A DateTime is stored as a date-formatted
        /// number. A TimeSpan is stored as its fraction of a day, so 20:00 becomes 20/24 ≈ 0.833,
        /// with an hh:mm format. Any other value becomes a text cell through ToString, so "4" is
        /// text, not a number.
        /// </summary>
        private static string Workbook(string file, params (string name, object[][] rows)[] sheets)
        {
            // The hierarchical tests write into nested folders such as "Band A/csv" that do not
            // exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            IWorkbook workbook = new XSSFWorkbook();
            ICellStyle dateStyle = workbook.CreateCellStyle();
            // The number formats let a reader recognise these numeric cells as dates and times.
            // The raw data test expects a DateTime and a TimeSpan back.
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("dd.mm.yyyy");
            ICellStyle timeStyle = workbook.CreateCellStyle();
            timeStyle.DataFormat = workbook.CreateDataFormat().GetFormat("hh:mm");
            foreach (var (name, rows) in sheets)
            {
                ISheet sheet = workbook.CreateSheet(name);
                for (int r = 0; r < rows.Length; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        if (rows[r][c] == null) continue;
                        ICell cell = row.CreateCell(c);
                        if (rows[r][c] is DateTime date) { cell.SetCellValue(date); cell.CellStyle = dateStyle; }
                        else if (rows[r][c] is TimeSpan time) { cell.SetCellValue(time.TotalDays); cell.CellStyle = timeStyle; }
                        else cell.SetCellValue(rows[r][c].ToString());
                    }
                }
            }
            // The workbook is written only once, after all sheets are filled.
            using (FileStream stream = File.Create(file)) workbook.Write(stream);
            return file;
        }

        /// <summary>
        /// Writes the lines in Windows-1252, so umlauts such as those in "Müller, Jürgen" are
        /// single bytes in the file.
        /// </summary>
        private static void Csv(string file, params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, lines, Encoding.GetEncoding(1252));
        }

        /// <summary>
        /// Expects "&lt;assembly name&gt;.config.xml" beside the assembly that contains the given
        /// configuration type. The path is joined with a backslash, which is the Windows separator.
        /// </summary>
        private static string ConfigFile(Type type) => Path.GetDirectoryName(type.Assembly.Location) + @"\" + type.Assembly.GetName().Name + ".config.xml";

        /// <summary>
        /// File.Delete does nothing when the file does not exist, so this works before any
        /// configuration has been saved.
        /// </summary>
        private static void DeleteConfigurations()
        {
            File.Delete(ConfigFile(typeof(SimpleConfiguration)));
            File.Delete(ConfigFile(typeof(HierarchicalConfiguration)));
        }

        // what an import produced: one line per performance, then one per setlist work
        private static string[] Imported(IConcertlistImporter importer)
        {
            // Formats "Street, Postcode City Country". Trim drops the trailing space when the
            // country is empty, as in the organiser's "Am Markt 2, 20095 Hamburg".
            string Address(BelnoLin.Classes.Address a) => $"{a.Street}, {a.Postalcode} {a.City} {a.Country}".Trim();
            // The artist list is needed because a performance finds its artist through
            // GetArtistOfPerformance(artists).
            var artists = importer.Data[typeof(Artist)].Cast<Artist>().ToList();
            // Events are ordered by begin date, and each performance becomes "artist @ event date
            // start | venue: address | organiser: address | bandleader reference comment |
            // setlist". The middle group is trimmed, so a concert without a comment yields "Hans
            // Meier R1". Then each distinct setlist of all artists' performances lists its works
            // as "title: role author, …". Each society registration is appended as " | society
            // number publishers", and TrimEnd leaves "| GEMA" when the number and publisher are
            // empty. A work that is in two setlists is listed twice.
            return importer.Data[typeof(LiveMusicEvent)].Cast<LiveMusicEvent>().OrderBy(x => x.Begin.Value).SelectMany(e => e.Performances.Select(p =>
                    $"{p.GetArtistOfPerformance(artists).NameDisplay} @ {e.NameDisplay} {e.Begin.Value:dd.MM.yyyy} {p.StartTime} | {e.Venue.NameDisplay}: {Address(e.Venue.Address)} | {e.Organiser.NameDisplay}: {Address(e.Organiser.Address)} | {$"{p.BandLeader?.NameDisplay} {p.TransactionKey} {p.CommentDisplay}".Trim()} | {p.Setlist.NameDisplay}"))
                .Concat(artists.SelectMany(x => x.Performances).Select(x => x.Setlist).Distinct().SelectMany(x => x.Works).Select(w =>
                    $"{w.Display}: {string.Join(", ", w.AuthorWorkRightShares.Where(x => x.Author != null).Select(x => x.AuthorRole + " " + x.Author.NameDisplay))}{string.Concat(w.WorkRegisteredWithSocieties.Select(r => $" | {r.CopyrightCollectingSociety.NameDisplay} {r.SocietyWorkNumber} {string.Join(", ", r.OwnershipShares.OfType<OwnershipSharePublisher>().Select(x => x.Publisher?.NameDisplay))}".TrimEnd()))}"))
                .ToArray();
        }

        [Fact]
        public void SimpleImporter_ImportsAFolderOfArtistWorkbooks()
        {
            Log log = new Log();
            SimpleConfiguration configuration = SimpleConfiguration.LoadConfiguration(log);
            // Without this, the second concert, marked settled, would be left out. The
            // ClearedBySociety assertion expects it to be imported with true.
            configuration.ImportRestrictionConfiguration.IgnoreCleared = false;
            Assert.True(configuration.SaveConfiguration(log));
            // Both concerts use setlist "1", which the expected results tie to the sheet "Setliste
            // 1", named "Setliste 1 of Muster Band". The work number "1234 5678" is expected back
            // without its space as "12345678", and "Dein Lied" has no number, so it gets no
            // society registration.
            Workbook(Path.Combine(_dir, "Muster Band.xlsx"), Concerts(Concert(new DateTime(2024, 3, 15), "1", "Club Beispiel", "10115 Berlin", "nicht melden"), Concert(new DateTime(2024, 3, 16), "1", "Halle Nord", "20095 Hamburg", street: "Nordweg 3", settled: "x")),
                ("Setliste 1", new[] { "Titel;Werknummer;Komponist;Bearbeiter;Verlag".Split(';'), new object[] { "Mein Lied", "1234 5678", "Meier, Hans", "Bauer, Uwe", "Verlag A" }, new object[] { "Dein Lied", null, "Schmidt, Anna" } }));
            var importer = new ConcertlistImporterExcelSimple.ConcertlistImporterExcelSimple_Importer();

            // Passes the folder that holds the artist workbooks; the second argument is null.
            importer.AddConcertlists(new[] { _dir }, null);

            Assert.Equal(new[] {
                "Muster Band @ Club Beispiel, 15.03.2024 15.03.2024 20:00:00 | Club Beispiel: Hauptstraße 1, 10115 Berlin DE | Konzert GmbH: Am Markt 2, 20095 Hamburg | Hans Meier R1 nicht melden | Setliste 1 of Muster Band",
                "Muster Band @ Halle Nord, 16.03.2024 16.03.2024 20:00:00 | Halle Nord: Nordweg 3, 20095 Hamburg DE | Konzert GmbH: Am Markt 2, 20095 Hamburg | Hans Meier R1 | Setliste 1 of Muster Band",
                "Mein Lied: Composer Hans Meier, Arranger Uwe Bauer | GEMA 12345678 Verlag A",
                "Dein Lied: Composer Anna Schmidt" }, Imported(importer));
            Assert.Equal(new bool?[] { false, true }, importer.Data[typeof(LiveMusicEvent)].Cast<LiveMusicEvent>().OrderBy(x => x.Begin.Value).Select(x => x.Performances.Single().ClearedBySociety));
            // Authors are expected once each, in the order they first appear, with "Meier, Hans"
            // split into first name Hans and last name Meier.
            Assert.Equal(new[] { "Hans Meier", "Uwe Bauer", "Anna Schmidt" }, importer.Data[typeof(Author)].Cast<Author>().Select(x => x.FirstName + " " + x.LastName));
            // Exactly one log entry is expected, so the unnumbered work and the settled concert
            // log nothing.
            Assert.Equal(new[] { "Info: Successfully imported file [Muster Band.xlsx]" }, importer.ParserLog.Data.Select(x => x.ToString()));
        }

        [Fact]
        public void SimpleImporter_TimeOfShowColumnOutsideTheSheet_ImportsTheConcertAndLogsTheColumn()
        {
            Log log = new Log();
            SimpleConfiguration configuration = SimpleConfiguration.LoadConfiguration(log);
            // Column Z lies beyond the 17 filled columns, so the time cell cannot be read.
            configuration.ExcelColumnAssignmentConfiguration.TimeOfShow = "Z";
            Assert.True(configuration.SaveConfiguration(log));
            Workbook(Path.Combine(_dir, "Band.xlsx"), Concerts(Concert(new DateTime(2024, 3, 15), "1", "Club Beispiel", "10115 Berlin")),
                ("Setliste 1", new[] { new object[] { "Titel" }, new object[] { "Mein Lied", null, "Meier, Hans" } }));
            var importer = new ConcertlistImporterExcelSimple.ConcertlistImporterExcelSimple_Importer();

            importer.AddConcertlists(new[] { _dir }, null);

            // The concert is still imported, with an empty start time instead of a skipped row.
            Assert.Equal("", Assert.Single(importer.Data[typeof(LiveMusicEvent)].Cast<LiveMusicEvent>()).Performances.Single().StartTime);
            Assert.Contains("[Z] for [Time of Show] is out of range", Assert.Single(importer.ParserLog.Data, x => x.Level == EnumLogLevel.Error).Message);
        }

        [Fact]
        public void HierarchicalImporter_ImportsArtistFoldersWithEachSetlistFormat()
        {
            // The artist is the folder "Band A". Its setlist files sit in the subfolder "csv", the
            // default setlist folder name, which another test changes to "sets".
            string band = Path.Combine(_dir, "Band A"), csv = Path.Combine(band, "csv");
            // Each concert's setlist value, such as "Pre2017", selects the file "Set" plus that
            // value. The five concerts cover five setlist formats, which the importer tells apart
            // by their headers.
            Workbook(Path.Combine(band, "Konzerte.xlsx"), Concerts(Concert(new DateTime(2024, 3, 15), "Pre2017", "Club Beispiel", "10115 Berlin", "Zugabe"), Concert(new DateTime(2024, 4, 1), "2018", "Club Beispiel", "10115 Berlin"),
                Concert(new DateTime(2024, 5, 1), "2020", "Halle Nord", "20095 Hamburg"), Concert(new DateTime(2024, 6, 1), "2022", "Halle Nord", "20095 Hamburg"), Concert(new DateTime(2024, 6, 2), "2023", "Halle Nord", "20095 Hamburg")));
            // The oldest format has 8 columns, the 2018 one has 11; both put the work number
            // first.
            Csv(Path.Combine(csv, "SetPre2017.csv"), "WERKNUMMER;TITEL;KOMPONIST;BEARBEITER;VERLAG;POTPOURRI;FRAGMENT;NOTIZ", "11111111;Altes Lied;Müller, Jürgen;Bauer, Uwe;Verlag A;;;");
            Csv(Path.Combine(csv, "Set2018.csv"), "WERKNUMMER;TITEL;SATZANGABE;KOMPONIST;BEARBEITER;VERLAG;ANZAHL MUSIKER/SAENGER;SPIELDAUER;POTPOURRI;FRAGMENT;NOTIZ", "22222222;Lied 2018;;Schmidt, Anna;Weber, Tom;Verlag B;4;03:00;;;");
            // The 2020 row has 30 fields. Entries left null join as empty fields. Indices 8 and 9
            // hold the composer's last and first name, and 12 and 13 the arranger's.
            string[] row2020 = new string[30];
            (row2020[0], row2020[1], row2020[5], row2020[8], row2020[9], row2020[12], row2020[13]) = ("33333333", "Lied 2020", "Verlag C", "Koch", "Karl", "Roth", "Rita");
            // The header line comes from the importer's own model, so the file matches the header
            // that SetlistItem2020 identifies.
            Csv(Path.Combine(csv, "Set2020.csv"), new SetlistItem2020().IdentifyingHeader, string.Join(";", row2020));
            // In the 2022 format, indices 6 and 7 hold the composer, 10 the publisher, and 16 and
            // 17 the arranger, last name first.
            object[] row2022 = new object[18];
            (row2022[0], row2022[1], row2022[6], row2022[7], row2022[10], row2022[16], row2022[17]) = ("44444444", "Lied 2022", "Vogel", "Lena", "Verlag D", "Fuchs", "Paul");
            // a work without a GEMA number in two setlists of the 2022 format
            object[] unnumbered = new object[18];
            (unnumbered[1], unnumbered[6], unnumbered[7], unnumbered[16], unnumbered[17]) = ("Neues Lied", "Vogel", "Lena", "Fuchs", "Paul");
            (string, object[][]) Setlist2022(params object[][] rows) => ("Setliste", new[] { new object[] { "GEMA", null, "Version: 1.1" } }.Concat(Enumerable.Repeat(new object[] { "-" }, 19)).Concat(rows).ToArray());
            // The local function gives a sheet named "Setliste" with a first row carrying "GEMA"
            // and "Version: 1.1", then 19 rows of "-", so works start at zero-based row 20.
            // Enumerable.Repeat reuses one array, which is fine because Workbook only reads it.
            Workbook(Path.Combine(csv, "Set2022.xlsx"), Setlist2022(row2022, unnumbered));
            // The second file reuses the unnumbered work, which is why "Neues Lied" is expected
            // twice.
            Workbook(Path.Combine(csv, "Set2023.xlsx"), Setlist2022(unnumbered));
            var importer = new ConcertlistImporterExcelHierarchical.ConcertlistImporterExcelHierarchical_Importer();

            importer.AddConcertlists(new[] { _dir }, null);

            Assert.Equal(new[] {
                "Band A @ Club Beispiel, 15.03.2024 15.03.2024 20:00:00 | Club Beispiel: Hauptstraße 1, 10115 Berlin DE | Konzert GmbH: Am Markt 2, 20095 Hamburg | Hans Meier R1 Zugabe | SetPre2017",
                "Band A @ Club Beispiel, 01.04.2024 01.04.2024 20:00:00 | Club Beispiel: Hauptstraße 1, 10115 Berlin DE | Konzert GmbH: Am Markt 2, 20095 Hamburg | Hans Meier R1 | Set2018",
                "Band A @ Halle Nord, 01.05.2024 01.05.2024 20:00:00 | Halle Nord: Hauptstraße 1, 20095 Hamburg DE | Konzert GmbH: Am Markt 2, 20095 Hamburg | Hans Meier R1 | Set2020",
                "Band A @ Halle Nord, 01.06.2024 01.06.2024 20:00:00 | Halle Nord: Hauptstraße 1, 20095 Hamburg DE | Konzert GmbH: Am Markt 2, 20095 Hamburg | Hans Meier R1 | Set2022",
                "Band A @ Halle Nord, 02.06.2024 02.06.2024 20:00:00 | Halle Nord: Hauptstraße 1, 20095 Hamburg DE | Konzert GmbH: Am Markt 2, 20095 Hamburg | Hans Meier R1 | Set2023",
                "Altes Lied: Composer Jürgen Müller, Arranger Uwe Bauer | GEMA 11111111 Verlag A",
                "Lied 2018: Composer Anna Schmidt, Arranger Tom Weber | GEMA 22222222 Verlag B",
                "Lied 2020: Composer Karl Koch, Arranger Rita Roth | GEMA 33333333 Verlag C",
                "Lied 2022: Composer Lena Vogel, Arranger Paul Fuchs | GEMA 44444444 Verlag D",
                "Neues Lied: Composer Lena Vogel, Arranger Paul Fuchs | GEMA",
                "Neues Lied: Composer Lena Vogel, Arranger Paul Fuchs | GEMA" }, Imported(importer));
            // The hierarchical importer logs a single Success entry naming the concert workbook,
            // where the simple importer logs Info.
            Assert.Equal(new[] { "Success [ImportSuccessfull]: Successfully imported file [Konzerte.xlsx]" }, importer.ParserLog.Data.Select(x => x.ToString()));
        }

        // one artist folder with one concert (setlist "1") and one setlist file Set1 in the given folder, imported with the configuration as changed
        private IConcertlistImporter ImportArtistFolderWithOneSetlist(string setlistFolder, Action<HierarchicalConfiguration> configure)
        {
            Log log = new Log();
            HierarchicalConfiguration configuration = HierarchicalConfiguration.LoadConfiguration(log);
            // Changes are made before saving, and the importer is constructed afterwards, so it
            // loads the changed file.
            configure(configuration);
            Assert.True(configuration.SaveConfiguration(log));
            string band = Path.Combine(_dir, "Band");
            Workbook(Path.Combine(band, "Band.xlsx"), Concerts(Concert(new DateTime(2024, 3, 15), "1", "Club Beispiel", "10115 Berlin")));
            Csv(Path.Combine(band, setlistFolder, "Set1.csv"), "WERKNUMMER;TITEL;KOMPONIST;BEARBEITER;VERLAG;POTPOURRI;FRAGMENT;NOTIZ", "11111111;Mein Lied;Meier, Hans;;;;;");
            var importer = new ConcertlistImporterExcelHierarchical.ConcertlistImporterExcelHierarchical_Importer();
            // The artist folder itself is passed here, while other tests pass the folder above it;
            // the tests expect both to be imported.
            importer.AddConcertlists(new[] { band }, null);
            return importer;
        }

        [Fact]
        public void HierarchicalImporter_ReadsSetlistsFromTheConfiguredFolder()
        {
            var importer = ImportArtistFolderWithOneSetlist("sets", configuration => configuration.NameOfSetlistFolder = "sets");

            Assert.Equal("Set1", Assert.Single(importer.Data[typeof(LiveMusicEvent)].Cast<LiveMusicEvent>()).Performances.Single().Setlist.NameDisplay);
            Assert.Equal(new[] { "Success [ImportSuccessfull]: Successfully imported file [Band.xlsx]" }, importer.ParserLog.Data.Select(x => x.ToString()));
        }

        [Fact]
        public void HierarchicalImporter_SetlistColumnOutsideTheSheet_TakesTheOnlySetlistAndLogsTheColumn()
        {
            // With the setlist column out of range, the concert's setlist value cannot be read,
            // and the test expects a fallback to the only file, Set1.
            var importer = ImportArtistFolderWithOneSetlist("csv", configuration => configuration.ExcelColumnAssignmentConfiguration.Setlist = "Z");

            Assert.Equal("Set1", Assert.Single(importer.Data[typeof(LiveMusicEvent)].Cast<LiveMusicEvent>()).Performances.Single().Setlist.NameDisplay);
            Assert.Contains("[Z] for [Setlist] is out of range", Assert.Single(importer.ParserLog.Data, x => x.Level == EnumLogLevel.Error).Message);
        }

        [Fact]
        public void Importers_LogAndSkipRowWithoutMandatoryValue_SkipRowsAfterConfiguredLastDate()
        {
            Log log = new Log();
            SimpleConfiguration simple = SimpleConfiguration.LoadConfiguration(log);
            HierarchicalConfiguration hierarchical = HierarchicalConfiguration.LoadConfiguration(log);
            // Concerts after 30 June 2024 are to be skipped by both importers.
            simple.ImportRestrictionConfiguration.Till = hierarchical.ImportRestrictionConfiguration.Till = new DateTime(2024, 6, 30);
            Assert.True(simple.SaveConfiguration(log) && hierarchical.SaveConfiguration(log));
            string simpleDir = Path.Combine(_dir, "simple"), band = Path.Combine(_dir, "hierarchical", "Band");
            // simple: the venue name is missing in row 4, and row 6 is settled (skipped: IgnoreCleared); hierarchical: the venue's postcode
            Workbook(Path.Combine(simpleDir, "Band.xlsx"), Concerts(Concert(new DateTime(2024, 3, 15), "1", "Club Beispiel", "10115 Berlin"), Concert(new DateTime(2024, 3, 16), "1", null, "10115 Berlin"), Concert(new DateTime(2024, 7, 1), "1", "Club Beispiel", "10115 Berlin"), Concert(new DateTime(2024, 3, 17), "1", "Club Beispiel", "10115 Berlin", settled: "x")),
                ("Setliste 1", new[] { new object[] { "Titel" }, new object[] { "Mein Lied", null, "Meier, Hans" } }));
            // Here the venue's postcode and city cell is missing in the second concert.
            Workbook(Path.Combine(band, "Band.xlsx"), Concerts(Concert(new DateTime(2024, 3, 15), "1", "Club Beispiel", "10115 Berlin"), Concert(new DateTime(2024, 3, 16), "1", "Club Beispiel", null), Concert(new DateTime(2024, 7, 1), "1", "Club Beispiel", "10115 Berlin")));
            Csv(Path.Combine(band, "csv", "Set1.csv"), "WERKNUMMER;TITEL;KOMPONIST;BEARBEITER;VERLAG;POTPOURRI;FRAGMENT;NOTIZ", "11111111;Mein Lied;Meier, Hans;;;;;");

            // Each importer is paired with the folder it gets: the simple one gets the folder of
            // workbooks, the hierarchical one gets the folder above the artist folder.
            foreach (var (importer, folder) in new (IConcertlistImporter, string)[] { (new ConcertlistImporterExcelSimple.ConcertlistImporterExcelSimple_Importer(), simpleDir), (new ConcertlistImporterExcelHierarchical.ConcertlistImporterExcelHierarchical_Importer(), Path.GetDirectoryName(band)) })
            {
                importer.AddConcertlists(new[] { folder }, null);

                // Of four rows, only 15 March remains: 16 March lacks a value, 1 July is after
                // Till, and 17 March (simple only) is settled. Only the missing value is logged as
                // an error.
                Assert.Equal(new DateTime?[] { new DateTime(2024, 3, 15) }, importer.Data[typeof(LiveMusicEvent)].Cast<LiveMusicEvent>().Select(x => x.Begin.Value));
                Assert.Contains("line [4]", Assert.Single(importer.ParserLog.Data, x => x.Level == EnumLogLevel.Error).Message);
            }
        }

        [Fact]
        public void ConcertSheet_RawDataAndVenueAddressesAsTheImportersReadThem()
        {
            // The first concert has two spaces in "10115  Berlin". A row holding only a blank
            // string in column 1 follows, and the third concert has the venue at another street.
            string file = Workbook(Path.Combine(_dir, "Muster Band.xlsx"),
                Concerts(Concert(new DateTime(2024, 3, 15), "1", "Club Beispiel", "10115  Berlin"), new object[] { null, " " }, Concert(new DateTime(2024, 3, 16), "1", "Club Beispiel", "10115 Berlin", street: "Hauptstr. 9")));
            Log log = new Log();

            object[,] sheet = ExcelFunctions.GetRawDataFromExcel(file, "Concerts", log);

            // 2 header rows plus 3 rows give 5, by 17 columns.
            Assert.Equal((5, 17), (sheet.GetLength(0), sheet.GetLength(1)));
            Assert.Equal((new DateTime(2024, 3, 15), new TimeSpan(20, 0, 0)), (sheet[2, 0], sheet[2, 1]));
            // A row whose only cell holds a space counts as empty.
            Assert.Equal((false, true), (sheet.IsWholeRowEmpty(2), sheet.IsWholeRowEmpty(3)));
            // Column 16 is the empty settled cell, and column 17 lies past the last column; both
            // are read as an empty string.
            Assert.Equal(("Club Beispiel", string.Empty, string.Empty), (sheet.GetStringFromCell(2, 4), sheet.GetStringFromCell(2, 16), sheet.GetStringFromCell(2, 17)));
            Assert.Equal(("15", string.Empty), (ExcelFunctions.GetDayFromDate(sheet, 2, 0, "dd"), ExcelFunctions.GetDayFromDate(sheet, 2, 17, "dd")));
            // XFD is the last column of an .xlsx sheet and XFE the one after it. IW is the column
            // after IV, the last of a 256-column sheet.
            Assert.Equal((true, false, false), ("XFD".IsValidColumnString(true), "XFE".IsValidColumnString(true), "IW".IsValidColumnString(false)));

            // venue addresses as the importers create them and hand them to the inconsistency check
            AddressCreation creation = new AddressCreation();
            AddressInconsistencyCheck check = new AddressInconsistencyCheck();
            foreach (int row in new[] { 2, 4 })
            {
                // Street, postcode-and-city and country are passed with two empty arguments
                // between them. Both rows are expected to split into "10115" and "Berlin",
                // including the one with the double space.
                BelnoLin.Classes.Address address = creation.Create(sheet.GetStringFromCell(row, 5), "", "", sheet.GetStringFromCell(row, 6), "DE", log);
                check.AddItem(sheet.GetStringFromCell(row, 4), address.Street, address.City, address.Postalcode, AddressInconsistencyCheckItemType.Venue, file, row);
                Assert.Equal(("10115", "Berlin"), (address.Postalcode, address.City));
            }
            // The organiser has the first venue's address but a different item type.
            check.AddItem("Konzert GmbH", "Hauptstraße 1", "Berlin", "10115", AddressInconsistencyCheckItemType.Organiser, file, 2);
            // A second venue, which has no street.
            check.AddItem("Halle Nord", "", "Hamburg", "20095", AddressInconsistencyCheckItemType.Venue, file, 5);
            // Exactly one inconsistency is expected across the four items.
            var inconsistency = Assert.Single(check.TestOn3Of4());
            // two streets of one venue; the organiser at the venue's address is no name inconsistency (other address type); a venue without street is none with itself
            Assert.Equal(("Club Beispiel", null, 2), (inconsistency.Key.Name, inconsistency.Key.Street, inconsistency.Value.Count));
            // Neither reading the sheet nor creating addresses wrote anything to the log.
            Assert.Equal(0, log.Count);
        }

        [Fact]
        public void Configurations_SaveAndLoadRoundTrip()
        {
            Log log = new Log();
            SimpleConfiguration simple = SimpleConfiguration.LoadConfiguration(log);
            (simple.ExcelColumnAssignmentConfiguration.Artist, simple.ImportRestrictionConfiguration.Till, simple.LastMasterPath) = ("Z", null, "folder");
            HierarchicalConfiguration hierarchical = HierarchicalConfiguration.LoadConfiguration(log);
            (hierarchical.NameOfSetlistFolder, hierarchical.ImportRestrictionConfiguration.IgnoreCleared) = ("sets", false);
            Assert.True(simple.SaveConfiguration(log) && hierarchical.SaveConfiguration(log));

            simple = SimpleConfiguration.LoadConfiguration(log);
            hierarchical = HierarchicalConfiguration.LoadConfiguration(log);
            // The unchanged venue column is expected to stay at its default "E", the fifth column,
            // Spielstätte, in Header.
            Assert.Equal(("Z", null, "folder", "E"), (simple.ExcelColumnAssignmentConfiguration.Artist, simple.ImportRestrictionConfiguration.Till, simple.LastMasterPath, simple.ExcelColumnAssignmentConfiguration.VenueName));
            // FirstDataRow is expected to stay at its default 3, the first row after the two
            // header rows when counting from 1.
            Assert.Equal(("sets", false, 3), (hierarchical.NameOfSetlistFolder, hierarchical.ImportRestrictionConfiguration.IgnoreCleared, hierarchical.ExcelColumnAssignmentConfiguration.FirstDataRow));
            // An empty log means loading and saving both configurations raised no error.
            Assert.Equal(0, log.Count);
        }
    }
}
