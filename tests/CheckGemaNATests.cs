/*
 * Tests CheckGemaNA, which compares each reported concert with the concerts the collecting society
 * accounted and gives it a status and a result. Each test first fills the shared lists through the
 * builders: NaConcert and NaWork fill the accounted side (_gemaEvents, _gemaArtists), and Reported
 * and ReportedWork fill the reported side (_reportedEvents, _reportedArtists). Source then wraps
 * both sides in a CheckerSourceData, and Check runs CheckGemaNA.Do on it, so the builders must run
 * before Source or Check. Artists are kept in dictionaries by name, so every concert of one band
 * adds its performance to the same Artist. xUnit makes a new instance per test, so these
 * collections start empty in each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelnoLin.Classes;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;
using CheckGemaStatementsLib;
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using Xunit;

namespace Tests
{
    public class CheckGemaNATests
    {
        /// <summary>
        /// Accounted concerts in the order they were built; the first test compares result items
        /// with them by index and by reference.
        /// </summary>
        private readonly List<LiveMusicEvent> _gemaEvents = new List<LiveMusicEvent>();
        /// <summary>
        /// Accounted artists by their raw INTERPRET string; NaConcert reuses an entry when the name
        /// repeats.
        /// </summary>
        private readonly Dictionary<string, Artist> _gemaArtists = new Dictionary<string, Artist>();
        /// <summary>
        /// Society that the accounted works are registered with; it is a different instance from
        /// _gemaOfImport although both carry the same name.
        /// </summary>
        private readonly CopyrightCollectingSociety _gemaOfNa = new CopyrightCollectingSociety("GEMA");
        /// <summary>
        /// Reported concerts in the order they were built; result items follow this order, minus
        /// those the check leaves out.
        /// </summary>
        private readonly List<LiveMusicEvent> _reportedEvents = new List<LiveMusicEvent>();
        private readonly Dictionary<string, Artist> _reportedArtists = new Dictionary<string, Artist>();
        /// <summary>
        /// Society for the reported side; WorkRegisteredWithSociety.Create registers reported works
        /// with it.
        /// </summary>
        private readonly CopyrightCollectingSociety _gemaOfImport = new CopyrightCollectingSociety("GEMA");
        /// <summary>
        /// One log shared by the builders and every check in a test; the first test looks in it for
        /// the warning about the concert past the last check date.
        /// </summary>
        private readonly Log _log = new Log();

        public CheckGemaNATests()
        {
            // The date strings here are written day.month.year, so the German culture is set for
            // the test thread before any value is parsed or formatted.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        }

        // A GEMA concert as NaConverterManagerDataCache makes it from NA-U rows (DATUM_VON/BIS, ORT, VA-Raum, VERANST, INTERPRET, BEGINN)
        private LiveMusicEvent NaConcert(string datum, string ort, string vaRaum, string veranst, string interpret, string beginn, params Work[] works)
        {
            // The postal code is everything before the first space: "10115 Berlin" gives "10115",
            // and the city is the text after that space, "Berlin". A place with no space makes
            // Substring throw, because the start index passes the string's end.
            string postalcode = ort.Split(' ')[0];
            var venue = new Venue(vaRaum) { Address = new Address(ort) { Postalcode = postalcode, City = ort.Substring(postalcode.Length + 1) } };
            // An accounted concert lasts one day: Begin and End take the same date string, and the
            // event is named "<room>, <date>".
            var lme = new LiveMusicEvent(vaRaum + ", " + datum) { Begin = new DateTimeValueWrapper(datum), End = new DateTimeValueWrapper(datum), Venue = venue };
            // An empty VERANST leaves the concert with no organiser, as for München in
            // BuildDataSet.
            lme.Organiser = string.IsNullOrWhiteSpace(veranst) ? null : new Organiser(veranst);
            // The artist is created on first sight of the name and reused afterwards, so all three
            // concerts of "Muster Band" hang on one Artist.
            if (!_gemaArtists.TryGetValue(interpret, out Artist artist)) _gemaArtists.Add(interpret, artist = new Artist(interpret));
            var perf = new LivePerformance(artist.NameDisplay + " @" + lme.NameDisplay) { StartTime = beginn };
            // The performance is linked both from the event and from the artist, so it can be
            // found from either side.
            lme.Performances.Add(perf);
            artist.Performances.Add(perf);
            // The setlist is named after perf.Display, so it must be created after the performance
            // exists.
            perf.Setlist = new Setlist("setlist for " + perf.Display);
            perf.Setlist.Works.AddRange(works);
            // The event is only seen by a check once it is in this list, which Source passes in as
            // the accounted events.
            _gemaEvents.Add(lme);
            return lme;
        }

        // A GEMA work as NaConverterManagerDataCache.CreateWork makes it (TITEL, WERK, FAS, KOMPO)
        private Work NaWork(string titel, long werk, int fas, string kompo)
        {
            string name = kompo.FormatPersonName();
            // The last word of the formatted name becomes the last name; the first name is set
            // only when the name has a space, and then it is everything before the last space.
            var author = new Author(name) { LastName = name.Split(' ').Last() };
            if (name.Contains(' ')) author.FirstName = name.Substring(0, name.LastIndexOf(' '));
            var work = new Work(titel);
            // The society number joins WERK and FAS, the latter padded to three digits: 12345678
            // and 1 give "12345678-001", 7654321 and 2 give "7654321-002".
            var wrws = new WorkRegisteredWithSociety(titel + " @GEMA") { CopyrightCollectingSociety = _gemaOfNa, SocietyWorkNumber = werk + "-" + fas.ToString("000") };
            work.WorkRegisteredWithSocieties.Add(wrws);
            // The composer is recorded twice: as a right share on the work and as an ownership
            // share on the registration.
            work.AuthorWorkRightShares.Add(new AuthorWorkRightShare(kompo + " is composer of " + titel) { Author = author, AuthorRole = EnumAuthorRole.Composer });
            wrws.OwnershipShares.Add(new OwnershipShareAuthor(kompo + " is composer of " + titel) { Author = author, AuthorRole = EnumAuthorRole.Composer });
            return work;
        }

        // A row of the sheet "Concerts" as the Excel importers make it (the comment as the hierarchical importer keeps it)
        private LivePerformance Reported(string date, string time, string venueName, string postalcodeAndCity, string country, string artistName, Setlist setlist, string comment = null)
        {
            // Splits "postal code, city" the same way NaConcert does: "50823 Köln" gives "50823"
            // and "Köln".
            string postalcode = postalcodeAndCity.Split(' ')[0];
            string city = postalcodeAndCity.Substring(postalcode.Length + 1);
            // The address gets an empty street and the given country; the country is what the
            // check compares against the country set in Source.
            var venue = new Venue(venueName) { Address = new Address(postalcode + " " + city + ", ") { Postalcode = postalcode, City = city, Street = "", Country = country } };
            // Only Begin is set here, unlike NaConcert, which also sets End.
            var lme = new LiveMusicEvent(venueName + ", " + date) { Begin = new DateTimeValueWrapper(date), Venue = venue };
            // Every reported concert gets the same organiser "Konzert GmbH", with an address that
            // holds only a separator.
            lme.Organiser = new Organiser("Konzert GmbH") { Address = new Address(" , ") };
            if (!_reportedArtists.TryGetValue(artistName, out Artist artist)) _reportedArtists.Add(artistName, artist = new Artist(artistName));
            var lp = new LivePerformance(artist.Display + " @" + lme.Display) { StartTime = time, Setlist = setlist };
            // Blank comments are skipped; "nicht melden" matches the don't-report strings that
            // Source passes, which gives Leipzig its DontReport status.
            if (!string.IsNullOrWhiteSpace(comment)) lp.Comments.Add(comment);
            lme.Performances.Add(lp);
            artist.Performances.Add(lp);
            // The concert only becomes part of a check through this list.
            _reportedEvents.Add(lme);
            return lp;
        }

        // A row of a sheet "Setliste <C>" (title, GEMA work number, composer, publisher) as the simple importer makes it;
        // splitName: the author's first and last name set as the hierarchical importer does
        private Work ReportedWork(string title, string workNumber, string composer, string publisher, bool splitName = false)
        {
            // Without splitName the author has just the formatted full name, with no first or last
            // name.
            string name = composer.FormatPersonName();
            var author = new Author(name);
            // With splitName the formatted name must contain a space: LastIndexOf returns -1
            // otherwise, and Substring(0, -1) throws.
            if (splitName) { author.LastName = name.Split(' ').Last(); author.FirstName = name.Substring(0, name.LastIndexOf(' ')); }
            var work = Work.Create(title);
            // A blank work number creates no registration, so the work can only be matched by
            // title and composer.
            WorkRegisteredWithSociety wrws = string.IsNullOrWhiteSpace(workNumber) ? null : WorkRegisteredWithSociety.Create(work, _gemaOfImport, workNumber, _log);
            AuthorWorkRightShare.Create(author, EnumAuthorRole.Composer, work);
            // Ownership shares hang on a registration, so a work without a number gets only the
            // composer's right share and no publisher; in the publisher-mode check this puts "Euer
            // Lied" among the foreign works.
            if (wrws != null)
            {
                OwnershipShareAuthor.Create(author, EnumAuthorRole.Composer, work, wrws);
                // A null publisher adds no publisher share.
                if (publisher != null) OwnershipSharePublisher.Create(new Publisher(publisher), EnumPublisherRole.Original, work, wrws);
            }
            return work;
        }

        /// <summary>
        /// In BuildDataSet every reported concert shares the one Setlist instance this returns.
        /// </summary>
        private static Setlist ReportedSetlist(params Work[] works)
        {
            var setlist = new Setlist("Setliste 1 of Muster Band");
            setlist.Works.AddRange(works);
            return setlist;
        }

        /// <summary>
        /// Fills in defaults for the check. The countries to check exclude "Österreich", so Wien
        /// drops out. The last check date is 31.12.2019, so Dresden on 15.01.2020 drops out.
        /// Exactly one name is administered, no merges are given, and "nicht melden" is the only
        /// don't-report string. Null mappings or exclusions become empty collections.
        /// </summary>
        private CheckerSourceData Source(CheckMode mode, string administered, Dictionary<ConcertMappingKey, ConcertMappingKey> mappings = null, HashSet<ConcertMappingKey> excluded = null)
        {
            return new CheckerSourceData(_gemaEvents, _reportedEvents, _gemaArtists.Values, _reportedArtists.Values,
                new HashSet<string> { "Deutschland", "Germany", "DE", "D" }, new DateTime(2019, 12, 31),
                mappings ?? new Dictionary<ConcertMappingKey, ConcertMappingKey>(), excluded ?? new HashSet<ConcertMappingKey>(),
                mode, new HashSet<string> { administered }, new HashSet<ConcertMergeItem>(), new HashSet<string> { "nicht melden" });
        }

        /// <summary>
        /// Runs one full check over the current lists, so calling it twice on the same data, as the
        /// publisher test does, gives two independent result lists.
        /// </summary>
        private List<CheckGemaNaResultItem> Check(CheckMode mode, string administered, Dictionary<ConcertMappingKey, ConcertMappingKey> mappings = null, HashSet<ConcertMappingKey> excluded = null)
        {
            return new CheckGemaNA(Source(mode, administered, mappings, excluded), null, _log).Do();
        }

        private static ConcertMappingKey Key(LivePerformance perf, IEnumerable<LiveMusicEvent> events, IEnumerable<Artist> artists)
        {
            // Builds the key of a performance from the one event that holds it and from its
            // artist; Single throws if the performance is in no event or in several.
            return ConcertMappingKey.Create(events.Single(e => e.Performances.Contains(perf)), perf, perf.GetArtistOfPerformance(artists));
        }

        // GEMA accounted Berlin fully (in another order), Hamburg without "Sein Lied", München for the 21st (reported: the 20th, no organiser in the NA);
        // Köln is not in the NA, Leipzig is commented "nicht melden", Dresden is after the last date, Wien is abroad
        private Work BuildDataSet()
        {
            // Only "Mein Lied" and "Sein Lied" are kept in variables: the setlist needs them, and
            // the returned work is what the Hamburg result must name as not accounted.
            Work mein = ReportedWork("Mein Lied", "12345678-001", "Meier, Hans", "Edition Beispiel");
            Work sein = ReportedWork("Sein Lied", "32345678-001", "Klein, Eva", "Verlag Anders");
            // The reported order is Mein, Dein, Sein, while the accounted Berlin concert lists
            // Dein, Mein, Sein; Berlin still comes out Ok, so setlist order does not matter.
            Setlist setlist = ReportedSetlist(mein, ReportedWork("Dein Lied", "22345678-001", "Meier, Hans", "Edition Beispiel"), sein);
            // Accounted composers are written "Meier Hans" without a comma, while reported ones
            // are written "Meier, Hans".
            Work gMein = NaWork("Mein Lied", 12345678, 1, "Meier Hans"), gDein = NaWork("Dein Lied", 22345678, 1, "Meier Hans"), gSein = NaWork("Sein Lied", 32345678, 1, "Klein Eva");

            NaConcert("15.03.2019", "10115 Berlin", "Club Beispiel", "Konzert GmbH", "Muster Band", "20:00", gDein, gMein, gSein);
            NaConcert("16.03.2019", "20095 Hamburg", "Halle Nord", "Konzert GmbH", "Muster Band", "21:00", gMein, gDein);
            // The empty organiser gives München no organiser on the accounted side.
            NaConcert("21.03.2019", "80331 München", "Keller", "", "Muster Band", "20:00", gMein, gDein, gSein);

            Reported("15.03.2019", "20:00", "Club Beispiel", "10115 Berlin", "Deutschland", "Muster Band", setlist);
            Reported("16.03.2019", "21:00", "Halle Nord", "20095 Hamburg", "Deutschland", "Muster Band", setlist);
            // One day before the accounted München concert, so there is no direct match, only a
            // possible hit.
            Reported("20.03.2019", "20:00", "Keller", "80331 München", "Deutschland", "Muster Band", setlist);
            Reported("25.03.2019", "20:00", "Live Music Hall", "50823 Köln", "Deutschland", "Muster Band", setlist);
            // The only reported concert with a comment.
            Reported("28.03.2019", "20:00", "Werk 2", "04103 Leipzig", "Deutschland", "Muster Band", setlist, "nicht melden");
            Reported("15.01.2020", "20:00", "Scheune", "01099 Dresden", "Deutschland", "Muster Band", setlist);
            // Falls inside the date range but its country is not in the set to check.
            Reported("22.03.2019", "20:00", "Arena", "1030 Wien", "Österreich", "Muster Band", setlist);
            return sein;
        }

        [Fact]
        public void Check_GivesStatusPerReportedConcert()
        {
            Work sein = BuildDataSet();

            // Checks in author mode, with "Hans Meier" as the administered author.
            List<CheckGemaNaResultItem> result = Check(CheckMode.CheckModeAuthor, "Hans Meier");

            // Seven concerts were reported but only five come back: Dresden is past the last check
            // date and Wien is abroad, and neither gets an item.
            Assert.Equal(new[] { "Club Beispiel", "Halle Nord", "Keller", "Live Music Hall", "Werk 2" }, result.Select(r => r.ReportedEvent.Venue.NameDisplay));
            Assert.Equal(new[] { ReportedLivePerformanceStatus.Ok, ReportedLivePerformanceStatus.ReadyToComplain, ReportedLivePerformanceStatus.MatchRequired, ReportedLivePerformanceStatus.ReadyToComplain, ReportedLivePerformanceStatus.DontReport },
                result.Select(r => r.ReportedLivePerformanceStatus));
            Assert.Equal(new[] { CheckerResult.Ok, CheckerResult.WorksMissing, CheckerResult.EventMissing, CheckerResult.EventMissing, CheckerResult.EventMissing },
                result.Select(r => r.CheckerResult));
            Assert.Same(_gemaEvents[0], result[0].GemaEvent);
            // All three reported works were found in the accounted Berlin concert.
            Assert.Equal("3/3", result[0].WorksCountDisplay);
            Assert.Same(_gemaEvents[1], result[1].GemaEvent);
            // "Sein Lied" is expected here although its composer is not the administered author;
            // the accounted Berlin and München concerts hold it.
            Assert.Equal(new[] { sein }, result[1].SetlistCompared.NotAccountedWorks);
            Assert.Null(result[2].GemaEvent);
            // München has no matched concert; its single candidate is the accounted concert one
            // day later, marked OneDayOff.
            Assert.Same(_gemaEvents[2], result[2].PossibleHits.Single().GemaEvent);
            Assert.True(result[2].PossibleHits[0].Similarity.OneDayOff);
            // Köln has no accounted concert near it, so it has no candidate at all.
            Assert.Empty(result[3].PossibleHits);
            // Dresden does not vanish silently: a warning naming its venue goes to the log.
            Assert.Contains(_log.Data, e => e.Level == EnumLogLevel.Warning && e.Message.Contains("Scheune") && e.Message.Contains("maximum check date"));
        }

        [Fact]
        public void Check_AppliesMappingsAndExclusions()
        {
            // Only the lists filled by the builder matter here; the returned work is not needed.
            BuildDataSet();
            var mappings = new Dictionary<ConcertMappingKey, ConcertMappingKey>
            {
                { Key(_reportedEvents[2].Performances[0], _reportedEvents, _reportedArtists.Values), Key(_gemaEvents[2].Performances[0], _gemaEvents, _gemaArtists.Values) },
                { Key(_reportedEvents[3].Performances[0], _reportedEvents, _reportedArtists.Values), null }
            };
            // Excluding Hamburg turns ReadyToComplain into DontReport and sets Exclude on the
            // item.
            var excluded = new HashSet<ConcertMappingKey> { Key(_reportedEvents[1].Performances[0], _reportedEvents, _reportedArtists.Values) };

            List<CheckGemaNaResultItem> result = Check(CheckMode.CheckModeAuthor, "Hans Meier", mappings, excluded);

            Assert.Equal(ReportedLivePerformanceStatus.DontReport, result[1].ReportedLivePerformanceStatus);
            Assert.True(result[1].Exclude);
            Assert.Same(_gemaEvents[2], result[2].GemaEvent);
            Assert.Equal(ReportedLivePerformanceStatus.Ok, result[2].ReportedLivePerformanceStatus);
            Assert.Equal(ReportedLivePerformanceStatus.NoFittingMatch, result[3].ReportedLivePerformanceStatus);
            Assert.Equal(CheckerResult.EventMissing, result[3].CheckerResult);
        }

        [Fact]
        public void AdministeredWorks_ByAuthorOrByPublisher_AndAlwaysWhenGemaAccountedThem()
        {
            // Three works, one for each rule: "Ihr Lied" is by the administered author and the
            // society accounted it, "Unser Lied" is by another composer with the publisher "Verlag
            // Anders", and "Euer Lied" is by the administered author but has no number and no
            // publisher.
            Work ihr = ReportedWork("Ihr Lied", "42345678-001", "Meier, Hans", "Edition Beispiel");
            Work unser = ReportedWork("Unser Lied", "52345678-001", "Klein, Eva", "Verlag Anders");
            Work euer = ReportedWork("Euer Lied", "", "Meier, Hans", null);
            // The society accounts "Ihr Lied" only at another band's concert, on another date in
            // Berlin.
            NaConcert("01.02.2019", "10115 Berlin", "Club Beispiel", "Konzert GmbH", "Andere Band", "20:00", NaWork("Ihr Lied", 42345678, 1, "Meier Hans"));
            // The reported Köln concert has no accounted counterpart, so the one result item lists
            // every setlist work as either not accounted or foreign.
            Reported("25.03.2019", "20:00", "Live Music Hall", "50823 Köln", "Deutschland", "Muster Band", ReportedSetlist(ihr, unser, euer));

            CheckGemaNaResultItem byAuthor = Check(CheckMode.CheckModeAuthor, "Hans Meier").Single();
            CheckGemaNaResultItem byPublisher = Check(CheckMode.CheckModePublisher, "Verlag Anders").Single();

            // In author mode "Ihr Lied" and "Euer Lied" count, by their composer; "Unser Lied" is
            // foreign.
            Assert.Equal(new[] { ihr, euer }, byAuthor.SetlistCompared.NotAccountedWorks);
            Assert.Equal(new[] { unser }, byAuthor.SetlistCompared.ReportedWorksForeign);
            // In publisher mode "Unser Lied" counts by its publisher and "Ihr Lied" counts because
            // it was accounted; "Euer Lied" has no publisher share and is foreign.
            Assert.Equal(new[] { ihr, unser }, byPublisher.SetlistCompared.NotAccountedWorks);
            Assert.Equal(new[] { euer }, byPublisher.SetlistCompared.ReportedWorksForeign);
        }

        [Fact]
        public void WorksEqual_ByGemaNumberWithAndWithoutVersion_ElseByTitleAndComposer()
        {
            // The accounted work has the number "12345678-001" and the composer "Meier Hans".
            Work gema = NaWork("Mein Lied", 12345678, 1, "Meier Hans");
            Work otherVersion = ReportedWork("Mein Lied", "12345678-002", "Meier, Hans", null);

            // The same full number is equal, and so is the base number without a version suffix.
            Assert.True(CompareHelper.WorksEqual(ReportedWork("Mein Lied", "12345678-001", "Meier, Hans", null), gema, false));
            Assert.True(CompareHelper.WorksEqual(ReportedWork("Mein Lied", "12345678", "Meier, Hans", null), gema, false));
            // Without the flag a different version is not equal; with it the version is ignored,
            // but a different base number stays unequal.
            Assert.False(CompareHelper.WorksEqual(otherVersion, gema, false));
            Assert.True(CompareHelper.WorksEqual(otherVersion, gema, true));
            Assert.False(CompareHelper.WorksEqual(ReportedWork("Mein Lied", "99999999-001", "Meier, Hans", null), gema, true));
            // Equal even though the versions differ ("-001" reported, "-002" accounted) and the
            // flag is off; here the reported author has first and last names set, as NaWork sets
            // them.
            Assert.True(CompareHelper.WorksEqual(ReportedWork("Ein Lied", "7654321-001", "Mustermann, Erika", null, true), NaWork("Ein Lied", 7654321, 2, "Mustermann Erika"), false));
            // With no number the title and composer decide: case is ignored in the title, and the
            // composer written without a comma still matches.
            Assert.True(CompareHelper.WorksEqual(ReportedWork("mein lied", "", "Meier Hans", null), gema, false));
            // Same title without a number, but another composer, is not equal.
            Assert.False(CompareHelper.WorksEqual(ReportedWork("Mein Lied", "", "Klein, Eva", null), gema, false));
            // a setlist row with the title alone (no work number, no composer)
            Assert.False(CompareHelper.WorksEqual(Work.Create("Mein Lied"), gema, false));
        }

        [Fact]
        public void GetFittingPerformance_TakesThePerformanceWithTheMostSameWorks()
        {
            Work mein = ReportedWork("Mein Lied", "12345678-001", "Meier, Hans", null), dein = ReportedWork("Dein Lied", "22345678-001", "Meier, Hans", null);
            LivePerformance reported = Reported("15.03.2019", "20:00", "Club Beispiel", "10115 Berlin", "Deutschland", "Muster Band", ReportedSetlist(mein, dein));
            // The first accounted performance at the same venue and date is a support act with
            // none of the reported works.
            LiveMusicEvent gemaEvent = NaConcert("15.03.2019", "10115 Berlin", "Club Beispiel", "Konzert GmbH", "Vorband", "19:00", NaWork("Ihr Lied", 42345678, 1, "Klein Eva"));
            // The second is from another built concert, under an artist name that differs from the
            // reported one; it shares "Mein Lied" with the reported setlist.
            LivePerformance main = NaConcert("15.03.2019", "10115 Berlin", "Club Beispiel", "Konzert GmbH", "Muster Band & Gäste", "20:00", NaWork("Mein Lied", 12345678, 1, "Meier Hans")).Performances[0];
            // Adds that performance to the first event, so the event holds one performance with no
            // shared work and one with a shared work.
            gemaEvent.Performances.Add(main);

            // Only the constructor runs; GetFittingPerformance is called directly, without Do.
            var check = new CheckGemaNA(Source(CheckMode.CheckModeAuthor, "Hans Meier"), null, _log);

            // The performance with more shared works wins, even though its artist name is not the
            // reported one.
            Assert.Same(main, check.GetFittingPerformance(gemaEvent, _reportedEvents[0], reported, _reportedArtists["Muster Band"]));
        }

        [Fact]
        public void ResultItem_EventInWrongCountry_IsOk()
        {
            LivePerformance reported = Reported("22.03.2019", "20:00", "Arena", "1030 Wien", "Österreich", "Muster Band", ReportedSetlist(ReportedWork("Mein Lied", "12345678-001", "Meier, Hans", null)));

            // Builds a single result item directly for the abroad concert, which a full check
            // would leave out.
            var item = new CheckGemaNaResultItem(_reportedEvents[0], reported, _reportedArtists["Muster Band"], Source(CheckMode.CheckModeAuthor, "Hans Meier"), true);

            Assert.Equal(CheckerResult.Ok, item.CheckerResult);
            Assert.Equal(ReportedLivePerformanceStatus.Ok, item.ReportedLivePerformanceStatus);
        }
    }
}
