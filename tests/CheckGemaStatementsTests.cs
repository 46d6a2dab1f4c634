/*
 * Tests what follows a check: the complaint workbooks, the foreign-country export and the saving
 * and loading of user data. Data builds a reported and an accounted datastore through
 * NaConverterManagerDataCache, and Check runs CheckGemaNA on them with settings taken from a
 * Configuration. The result items then feed ReclamationGemaXml2022 or ReclamationGemaXml2017 and
 * the CSV reports, and the tests read the written files back with NPOI or as text lines. NewFolder
 * gives each test its own temporary folder and points XDG_DATA_HOME at it for the whole process.
 * The complaint template is used by its bare file name, so it must be in the working directory;
 * two tests create, move or delete files there and restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.ValueWrapper;
using CheckGemaStatements;
using CheckGemaStatements.BusinessLogic;
using CheckGemaStatements.Models;
using CheckGemaStatements.Persistence;
using CheckGemaStatementsLib;
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin.CSV;
using GalsaLin.Logging;
using GemaStatementParser.Converter;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    // 003 CheckGemaStatements: complaint workbook and reports, foreign-country export, persistence
    public class CheckGemaStatementsTests
    {
        /// <summary>
        /// The shipped template, found by its bare name in the working directory;
        /// Complaint_ErrorPaths moves it aside for a while.
        /// </summary>
        const string Template = "Reklamation_Aufführungen_Inland_2022_Live_U.xlsx";
        /// <summary>
        /// Each work is a title and a society number; CreateWork with version 1 makes numbers like
        /// "11111111-001", as the export lines show.
        /// </summary>
        static readonly (string, long) A = ("Mein Lied", 11111111), B = ("Dein Lied", 22222222), C = ("Sein Lied", 33333333);

        public CheckGemaStatementsTests()
        {
            // Dates here are written day.month.year, so the German culture is set for the test
            // thread.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        }

        // one concert of "Muster Band", built the way the Controller builds the GEMA concerts
        static LivePerformance Concert(NaConverterManagerDataCache cache, string date, string postcodeCity, string venue, string country, string startTime, params (string, long)[] works)
        {
            // Every work in the concert is registered with this society.
            var gema = cache.CreateCopyrightCollectingSociety("GEMA");
            var lme = cache.CreateLiveMusicEvent(new DateTimeValueWrapper(date), new DateTimeValueWrapper(date), postcodeCity, venue, "Konzert GmbH", -1, new Log());
            // The accounted concerts get a null country and the reported ones a real one.
            lme.Venue.Address.Country = country;
            // Only concerts with a country, which are the reported ones, get an organiser address;
            // the 2017 test and the export read it back as "Hauptstr. 1" and "10115 Berlin".
            if (country != null) lme.Organiser.Address = new Address("Hauptstr. 1, 10115 Berlin") { Street = "Hauptstr. 1", Postalcode = "10115", City = "Berlin" };
            var artist = cache.CreateArtist("Muster Band");
            var perf = cache.CreateLivePerformance(artist, lme, startTime);
            // The band leader appears in the export's Bandleader column as "Hans Meier".
            perf.BandLeader = cache.CreateArtistPerson("Meier, Hans");
            // Keeps a setlist the cache may already have made and creates one only when there is
            // none.
            perf.Setlist = perf.Setlist ?? new Setlist("setlist");
            // Every work gets version 1 and "Meier, Hans" as composer, with no publisher.
            foreach (var (title, nr) in works) perf.Setlist.Works.Add(cache.CreateWork(title, nr, 1, artist, "Meier, Hans", null, gema));
            return perf;
        }

        // reported: Berlin (C missing at GEMA), Hamburg (missing at GEMA), München (fully accounted), Wien (abroad)
        static (ItemBaseDatastore reported, ItemBaseDatastore gema) Data()
        {
            var rep = new NaConverterManagerDataCache();
            // Berlin is reported with A, B and C but accounted with A and B only, so one work,
            // "Sein Lied", is to be complained.
            Concert(rep, "15.03.2019", "10115 Berlin", "Club Beispiel", "Deutschland", "20:00", A, B, C);
            // Hamburg has no accounted concert, so both its works are to be complained.
            Concert(rep, "10.05.2019", "20095 Hamburg", "Halle Nord", "Deutschland", "21:00", A, B);
            // München is accounted with the same two works and comes out fully accounted.
            Concert(rep, "20.04.2019", "80331 München", "Bühne Süd", "Deutschland", "19:30", A, B);
            // Wien is abroad; only the export uses it.
            Concert(rep, "01.06.2019", "1010 Wien", "Arena", "Österreich", "22:15", A, C);
            var gema = new NaConverterManagerDataCache();
            Concert(gema, "15.03.2019", "10115 Berlin", "Club Beispiel", null, "20:00", A, B);
            Concert(gema, "20.04.2019", "80331 München", "Bühne Süd", null, "19:30", A, B);
            // Copies each cache's data into a datastore, from which Check and the export read by
            // type.
            var reported = new ItemBaseDatastore();
            reported.Add(rep.Data);
            var gemaData = new ItemBaseDatastore();
            gemaData.Add(gema.Data);
            return (reported, gemaData);
        }

        // as Controller.PrepareDataForCheck with a default configuration for the author "Hans Meier"
        static List<CheckGemaNaResultItem> Check(ItemBaseDatastore reported, ItemBaseDatastore gema, Configuration configuration)
        {
            // Countries, check mode, administered authors and don't-report strings come from the
            // configuration; the last check date is fixed at 31.12.2019, and mappings, exclusions
            // and merges are left empty.
            var data = new CheckerSourceData(gema.Get<LiveMusicEvent>(), reported.Get<LiveMusicEvent>(), gema.Get<Artist>(), reported.Get<Artist>(),
                configuration.Countries2Check, new DateTime(2019, 12, 31), new Dictionary<ConcertMappingKey, ConcertMappingKey>(), new HashSet<ConcertMappingKey>(),
                configuration.CheckMode, configuration.AdministeredAuthors, new HashSet<ConcertMergeItem>(), configuration.DontReportStrings);
            return new CheckGemaNA(data, null, new Log()).Do();
        }

        static Configuration Config(string folder)
        {
            // Loads from a path inside the fresh folder that is never created, then sets the
            // author mode, the administered author and the member data by hand; the other settings
            // come from whatever LoadConfiguration returns.
            var configuration = Configuration.LoadConfiguration(Path.Combine(folder, "none.xml"), new Log());
            configuration.CheckMode = CheckMode.CheckModeAuthor;
            configuration.AdministeredAuthors.Add("Hans Meier");
            configuration.MemberName = "Beispiel Verlag";
            configuration.GemaMembershipNumber = "123456";
            return configuration;
        }

        static string NewFolder()
        {
            // A GUID without dashes makes the folder name unique, so runs do not see each other's
            // files.
            var folder = Path.Combine(Path.GetTempPath(), "cgs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "appdata"));
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            // A process-wide setting that redirects XDG_DATA_HOME into this test's folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "appdata"));
            return folder;
        }

        // job 9: the complaint workbook per artist from the shipped template, the complaint and fully-accounted reports
        [Fact]
        public void Complaint_WorkbookFromTemplateAndReports()
        {
            var folder = NewFolder();
            var (reported, gema) = Data();
            var configuration = Config(folder);
            var results = Check(reported, gema, configuration);

            // as Controller.CreateComplaint
            var toComplain = results.Where(x => (x.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.NoFittingMatch || x.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.ReadyToComplain) && !x.Exclude).ToList();
            // Ok and AlreadyCleared items become report rows holding the date, artist, event name,
            // venue display and setlist size.
            var fullyAcc = results.Where(x => x.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.Ok || x.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.AlreadyCleared)
                .Select(x => new FullyAccountedListItem { Date = x.ReportedEvent.Begin.OriginalValue, Artist = x.ReportedArtist.Display, Eventname = x.ReportedEvent.Display, Venue = Controller.Instance.GetAddressDisplay(x.ReportedEvent.Venue), WorksCount = x.ReportedPerformance.Setlist.Works.Count }).ToList();
            // Only Berlin and Hamburg are to be complained; the dates are sorted as strings, and
            // "10.05.2019" comes before "15.03.2019".
            Assert.Equal(new[] { "10.05.2019", "15.03.2019" }, toComplain.Select(x => x.ReportedEvent.Begin.OriginalValue).OrderBy(x => x));
            Assert.Equal("20.04.2019", Assert.Single(fullyAcc).Date);
            // Berlin is partly accounted; its GEMA entry has no organiser (an empty VERANST)
            toComplain.Single(x => x.ReportedEvent.Begin.OriginalValue == "15.03.2019").GemaEvent.Organiser = null;
            // Hamburg is missing at GEMA; its organiser was reported without an address
            toComplain.Single(x => x.ReportedEvent.Begin.OriginalValue == "10.05.2019").ReportedEvent.Organiser = new Organiser("Nord Konzerte");

            var log = new Log();
            var complainReport = new List<ComplainReportItem>();
            var fileName = Path.Combine(folder, "out", "complaint.xlsx");
            // Writes the workbook from the template and fills complainReport; the artist name is
            // appended to the given file name.
            new ReclamationGemaXml2022().Do(toComplain, fileName, true, configuration, complainReport, "Muster Band", log);
            CsvParser.Write(complainReport, Path.Combine(folder, "_complaintReport.csv"), ";", true, Encoding.Default, log);
            CsvParser.Write(fullyAcc, Path.Combine(folder, "_fullyAccountedReport.csv"), ";", true, Encoding.Default, log);
            // Neither writing the workbook nor writing the two CSV files may log anything.
            Assert.Equal(0, log.Count);

            // the workbook's name gets the artist: <folder>\complaint_Muster Band.xlsx (a file name with a backslash on Linux)
            ISheet sheet;
            using (var fs = File.OpenRead(Path.GetDirectoryName(fileName) + "\\complaint_Muster Band.xlsx"))
                sheet = new XSSFWorkbook(fs).GetSheetAt(0);
            // Row and cell indices are zero-based: the member name is in row 14 and the membership
            // number in row 17, both in column 4.
            Assert.Equal("Beispiel Verlag", sheet.GetRow(14).GetCell(4).StringCellValue);
            Assert.Equal("123456", sheet.GetRow(17).GetCell(4).StringCellValue);
            // The complaint rows start at index 23; a row index that was never written gives null
            // and is dropped.
            var rows = Enumerable.Range(23, 4).Select(sheet.GetRow).Where(r => r != null).ToList();
            Assert.Equal(3, rows.Count); // Berlin: C; Hamburg: A and B
            // Column 6 holds the date, which picks out the Berlin row.
            var berlin = rows.Single(r => r.GetCell(6).StringCellValue == "15.03.2019");
            // The indices are read in the order the expected values are listed, not in column
            // order: number, title, last name, first name, start time, venue, postal code, city
            // and artist.
            Assert.Equal(new[] { "33333333-001", "Sein Lied", "Meier", "Hans", "20:00", "Club Beispiel", "10115", "Berlin", "Muster Band" },
                new[] { 1, 2, 3, 4, 7, 12, 10, 11, 19 }.Select(i => berlin.GetCell(i).StringCellValue));
            // Column 18 holds a number, not text.
            Assert.Equal(1, berlin.GetCell(18).NumericCellValue);
            // Both Hamburg rows show the start time, the organiser "Nord Konzerte", an empty cell
            // for its missing address, and the artist.
            Assert.All(rows.Where(r => r.GetCell(6).StringCellValue == "10.05.2019"), r => Assert.Equal(new[] { "21:00", "Nord Konzerte", "", "Muster Band" },
                new[] { 7, 13, 14, 19 }.Select(i => r.GetCell(i).StringCellValue)));

            var complaintCsv = File.ReadAllLines(Path.Combine(folder, "_complaintReport.csv"));
            Assert.Equal("Date;Artist;Eventname;Venue;WorksMatch;TooManyWorksFromGema;TooLessWorksFromGema;WorksComplained", complaintCsv[0]);
            // Berlin: two works match, none extra at the society, one short, one complained.
            Assert.Contains("15.03.2019;Muster Band;Club Beispiel, 15.03.2019;Club Beispiel | 10115 Berlin;2;0;1;1", complaintCsv);
            // Hamburg: nothing matches and both works are short and complained.
            Assert.Contains("10.05.2019;Muster Band;Halle Nord, 10.05.2019;Halle Nord | 20095 Hamburg;0;0;2;2", complaintCsv);
            // München is the only fully accounted concert, with two works.
            Assert.Equal(new[] { "Date;Artist;Eventname;Venue;WorksCount", "20.04.2019;Muster Band;Bühne Süd, 20.04.2019;Bühne Süd | 80331 München;2" },
                File.ReadAllLines(Path.Combine(folder, "_fullyAccountedReport.csv")));
        }

        // job 9 with the 2017 form (its template is not shipped: a blank sheet stands in): the organiser cell
        // when GEMA names no organiser, and when the reported organiser has no address
        [Fact]
        public void Complaint2017_OrganiserCell()
        {
            // The 2017 writer reads this name from the working directory.
            const string template2017 = "GEMA-Formular_Reklamation_Aufführungen_Inland.xlsx";
            var folder = NewFolder();
            var (reported, gema) = Data();
            var configuration = Config(folder);
            // Unlike the Controller's selection this does not filter on Exclude; nothing is
            // excluded here anyway.
            var toComplain = Check(reported, gema, configuration).Where(x => x.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.NoFittingMatch || x.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.ReadyToComplain).ToList();
            toComplain.Single(x => x.ReportedEvent.Begin.OriginalValue == "15.03.2019").GemaEvent.Organiser = null;
            toComplain.Single(x => x.ReportedEvent.Begin.OriginalValue == "10.05.2019").ReportedEvent.Organiser = new Organiser("Nord Konzerte");
            var form = new XSSFWorkbook();
            var formSheet = form.CreateSheet();
            formSheet.CreateRow(14);
            formSheet.CreateRow(17);
            using (var fs = File.Create(template2017)) form.Write(fs);
            var log = new Log();
            // The finally removes the made-up template even if writing fails, so the next test
            // does not find it.
            try { new ReclamationGemaXml2017().Do(toComplain, Path.Combine(folder, "out", "c.xlsx"), true, configuration, new List<ComplainReportItem>(), "Muster Band", log); }
            finally { File.Delete(template2017); }

            Assert.Equal(0, log.Count);
            ISheet sheet;
            // The 2017 writer also appends the artist to the file name, after a backslash.
            using (var fs = File.OpenRead(Path.Combine(folder, "out") + "\\c_Muster Band.xlsx"))
                sheet = new XSSFWorkbook(fs).GetSheetAt(0);
            // The 2017 complaint rows are at indices 25 to 27, with the date in column 2.
            var rows = Enumerable.Range(25, 3).Select(sheet.GetRow).ToList();
            // Berlin's accounted concert has no organiser, so the cell shows the reported one as
            // "name, postal code city, street", and column 7 holds the artist.
            Assert.Equal(new[] { "Konzert GmbH, 10115 Berlin, Hauptstr. 1", "Muster Band" }, new[] { 6, 7 }.Select(i => rows.Single(r => r.GetCell(2).StringCellValue == "15.03.2019").GetCell(i).StringCellValue));
            // An organiser without an address keeps the separators with nothing between them.
            Assert.All(rows.Where(r => r.GetCell(2).StringCellValue == "10.05.2019"), r => Assert.Equal(new[] { "Nord Konzerte,  , ", "Muster Band" }, new[] { 6, 7 }.Select(i => r.GetCell(i).StringCellValue)));
        }

        // job 6: the concerts abroad, one line per work, with the performance's start time
        [Fact]
        public void ExportForeignCountries_OneLinePerWork()
        {
            var folder = NewFolder();
            var (reported, _) = Data();
            var log = new Log();
            var file = Path.Combine(folder, "foreign.csv");
            // Only concerts in "Österreich" are exported, which leaves just Wien.
            ExportForeignCountries.Do(new HashSet<string> { "Österreich" }, reported, file, log);

            Assert.Equal(0, log.Count);
            // One line per work of the Wien setlist, A then C; each repeats the date, the start
            // time, the venue with its address display, and the organiser with its address.
            Assert.Equal(new[] {
                "Date;StartTime;EventName;Venue;Organiser;Artist;Bandleader;GemaNr;Songtitle;Composer;Arranger;Publisher;NumberOfPerformances;Country",
                "01.06.2019;22:15;Arena, 01.06.2019;Arena | , 1010 Wien;Konzert GmbH | Hauptstr. 1, 10115 Berlin;Muster Band;Hans Meier;11111111-001;Mein Lied;Hans Meier;;;1;Österreich",
                "01.06.2019;22:15;Arena, 01.06.2019;Arena | , 1010 Wien;Konzert GmbH | Hauptstr. 1, 10115 Berlin;Muster Band;Hans Meier;33333333-001;Sein Lied;Hans Meier;;;1;Österreich" },
                File.ReadAllLines(file));
        }

        // job 1: what Exit saves (configuration, mappings incl. "no match", exclusions, merges) and the complaint history come back at the next start
        [Fact]
        public void Persistence_RoundTripThroughPersistenceManager()
        {
            var folder = NewFolder();
            // The complaint history is kept under the application's base directory, not in the
            // test folder, so a file from an earlier run is deleted first; File.Delete does not
            // throw when the file is absent.
            var history = AppDomain.CurrentDomain.BaseDirectory + "UserData\\history.csv";
            File.Delete(history);
            var (reported, gema) = Data();
            var results = Check(reported, gema, Config(folder));
            var berlin = results.Single(x => x.ReportedEvent.Begin.OriginalValue == "15.03.2019");
            var hamburg = results.Single(x => x.ReportedEvent.Begin.OriginalValue == "10.05.2019");
            var muenchen = results.Single(x => x.ReportedEvent.Begin.OriginalValue == "20.04.2019");

            var log = new Log();
            // This manager is only written to; a second one, built after WriteAllFiles, reads
            // everything back.
            var pm = new PersistenceManager(log);
            pm.Configuration.CheckMode = CheckMode.CheckModeAuthor;
            pm.Configuration.AdministeredAuthors.Add("Hans Meier");
            pm.Configuration.MemberName = "Beispiel Verlag";
            pm.Configuration.MaxCheckDate = new DateTime(2019, 12, 31);
            pm.ConcertMapping.AddMapping(berlin.ReportedEvent, berlin.ReportedPerformance, berlin.ReportedArtist, berlin.GemaEvent, berlin.GemaPerformance, berlin.GemaArtist);
            // A mapping with all-null targets records "no match" for Hamburg.
            pm.ConcertMapping.AddMapping(hamburg.ReportedEvent, hamburg.ReportedPerformance, hamburg.ReportedArtist, null, null, null);
            pm.ExcludedConcerts.AddExcludedConcert(muenchen.ReportedEvent, muenchen.ReportedPerformance, muenchen.ReportedArtist);
            // Merges the accounted München concert into the accounted Berlin one, taking only the
            // date from the source.
            var merge = new ConcertMergeItem { TargetConcert = ConcertMappingKey.Create(berlin.GemaEvent, berlin.GemaPerformance, berlin.GemaArtist), SourceConcert = ConcertMappingKey.Create(muenchen.GemaEvent, muenchen.GemaPerformance, muenchen.GemaArtist) };
            merge.UsePropertyValuesFromSource.Add(ConcertMergeProperty.Date);
            pm.GemaConcertMerges.AddGemaConcertMerge(merge);
            // Records one complaint for the Berlin artist over the Berlin and Hamburg items, whose
            // complained works add up to three.
            pm.WriteComplaintHistory(new HashSet<Artist> { berlin.ReportedArtist }, new List<CheckGemaNaResultItem> { berlin, hamburg }, "complaint.xlsx", log);
            pm.WriteAllFiles(log);

            var log2 = new Log();
            // The constructor loads the saved files and must log nothing.
            var next = new PersistenceManager(log2);
            Assert.Equal(0, log2.Count);
            Assert.Equal(CheckMode.CheckModeAuthor, next.Configuration.CheckMode);
            Assert.Equal(new[] { "Hans Meier" }, next.Configuration.AdministeredAuthors);
            Assert.Equal("Beispiel Verlag", next.Configuration.MemberName);
            Assert.Equal(new DateTime(2019, 12, 31), next.Configuration.MaxCheckDate);
            Assert.Equal(ConcertMappingKey.Create(berlin.GemaEvent, berlin.GemaPerformance, berlin.GemaArtist), next.ConcertMapping.GetMapping(berlin.ReportedEvent, berlin.ReportedPerformance, berlin.ReportedArtist));
            // The Hamburg key is stored, but its value is null, which is how "no match" comes
            // back.
            Assert.True(next.ConcertMapping.HasKey(hamburg.ReportedEvent, hamburg.ReportedPerformance, hamburg.ReportedArtist));
            Assert.Null(next.ConcertMapping.GetMapping(hamburg.ReportedEvent, hamburg.ReportedPerformance, hamburg.ReportedArtist));
            Assert.True(next.ExcludedConcerts.IsExcludedConcert(muenchen.ReportedEvent, muenchen.ReportedPerformance, muenchen.ReportedArtist));
            var merged = Assert.Single(next.GemaConcertMerges.Items);
            Assert.Equal(merge.SourceConcert, merged.SourceConcert);
            Assert.Equal(new[] { ConcertMergeProperty.Date }, merged.UsePropertyValuesFromSource);
            // One work complained for Berlin and two for Hamburg give "3".
            Assert.Equal("3", next.ComplaintHistory.GetLastComplaintWorksCount(berlin.ReportedArtist));
            Assert.Equal("complaint.xlsx", next.ComplaintHistory.GetLastComplaintFilename(berlin.ReportedArtist));
            Assert.Equal(DateTime.Now.Date, next.ComplaintHistory.GetLastComplaintCreationTimestamp(berlin.ReportedArtist).Date);
            // An artist with no complaint history gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, next.ComplaintHistory.GetLastComplaintCreationTimestamp(new Artist("Andere Band")));
        }

        // error paths: no template; nothing to report (all accounted; no concert data)
        [Fact]
        public void Complaint_ErrorPaths()
        {
            var folder = NewFolder();
            var (reported, gema) = Data();
            var configuration = Config(folder);
            // Only the München item, which is fully accounted and so has nothing to complain.
            var accounted = Check(reported, gema, configuration).Where(x => x.ReportedEvent.Begin.OriginalValue == "20.04.2019").ToList();

            // all accounted: the workbook holds the member data but no row, the report stays empty
            var log = new Log();
            var complainReport = new List<ComplainReportItem>();
            // With nothing to complain the workbook is still written with the member data, but
            // without any rows.
            new ReclamationGemaXml2022().Do(accounted, Path.Combine(folder, "out", "c.xlsx"), true, configuration, complainReport, "Muster Band", log);
            Assert.Equal(0, log.Count);
            Assert.Empty(complainReport);
            using (var fs = File.OpenRead(Path.Combine(folder, "out") + "\\c_Muster Band.xlsx"))
            {
                var sheet = new XSSFWorkbook(fs).GetSheetAt(0);
                Assert.Equal("Beispiel Verlag", sheet.GetRow(14).GetCell(4).StringCellValue);
                // No complaint row was created at the first row index.
                Assert.Null(sheet.GetRow(23));
            }

            // no concert data: the export logs an error and writes nothing
            ExportForeignCountries.Do(new HashSet<string> { "Österreich" }, new ItemBaseDatastore(), Path.Combine(folder, "f.csv"), log);
            Assert.Equal(EnumLogLevel.Error, Assert.Single(log.Data).Level);
            Assert.False(File.Exists(Path.Combine(folder, "f.csv")));

            // no template: the template's absence is logged, then filling the sheet fails (the Controller does not catch it)
            var aside = Template + ".aside";
            // Moving the template aside makes the writer log its absence; the finally moves it
            // back even if an assertion fails.
            File.Move(Template, aside);
            try
            {
                var log2 = new Log();
                // The writer goes on after logging and then throws NullReferenceException.
                Assert.Throws<NullReferenceException>(() => new ReclamationGemaXml2022().Do(accounted, Path.Combine(folder, "out", "d.xlsx"), true, configuration, complainReport, "Muster Band", log2));
                Assert.Equal("File [" + Template + "] doesn't exist.", Assert.Single(log2.Data).Message);
            }
            finally { File.Move(aside, Template); }
        }
    }
}
