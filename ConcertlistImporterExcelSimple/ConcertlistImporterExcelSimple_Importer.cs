/*
 * Builds an in-memory catalogue of artists, shows, venues, organisers, works and authors from
 * concert-list Excel workbooks. AddConcertlists resets all state through Init, then reads the
 * configured concert sheet of every workbook in each folder and walks its rows in
 * ImportShowsFromExcel. Each row resolves or creates an artist, venue, event, organiser and
 * performance through the Create methods, which reuse existing items from _data before adding new
 * ones. A setlist named in a row is read once per artist from its own "Setliste" sheet in the same
 * workbook, and turns into Work items with authors, publisher and society shares. Results are
 * exposed through Data, ParserLog and AddressInconsistencyCheck.
 */
using CymeVik;
using GalsaLin.CSV;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using ConcertlistImporterDefaultGUI;
using ConcertlistImporterDefaultGUI.General;

namespace ConcertlistImporterExcelSimple
{
    class ConcertlistImporterExcelSimple_Importer : IConcertlistImporter
    {
        #region Privates

        /// <summary>
        /// Holds every imported item, keyed by its concrete type. Init pre-registers five types;
        /// the Create methods add keys for the other types the first time they need them.
        /// </summary>
        private Dictionary<Type, HashSet<ItemBase>> _data;
        /// <summary>
        /// Maps a key built from lowercased title, composer display name and work number to the
        /// Work created for it, so repeated setlist rows reuse one Work.
        /// </summary>
        private Dictionary<string, Work> _workCache;
        /// <summary>
        /// Setlists already read, per artist and then per setlist name as written in the concert
        /// sheet, so each setlist sheet is parsed once per artist.
        /// </summary>
        private Dictionary<Artist, Dictionary<string, Setlist>> _setlists;
        /// <summary>
        /// The single collecting society created in Init; every work number in a setlist is
        /// registered against it.
        /// </summary>
        private CopyrightCollectingSociety _gema;
        private Dictionary<PropertyInfo, CsvFieldDescriptionAttribute> _csvDescriptionCache;
        /// <summary>
        /// Raw cell grid of each concert sheet read by AddConcertlists, kept per file.
        /// </summary>
        private Dictionary<FileInfo, object[,]> _rawData;
        /// <summary>
        /// Created lazily by the ConfigurationControl getter; SaveConfiguration and
        /// ConfigurationCanceled rely on that getter having been read first.
        /// </summary>
        private ConcertlistImporterExcelSimple_ConfigurationUI _configurationControl;
        private AddressCreation _addressCreation;
        private Configuration _configuration;
        private Dictionary<string, Author> _authorCache;

        internal ConcertlistImporterExcelSimple_Importer()
        {
            // Sets up empty collections and loads the configuration, so the importer is usable
            // before any import runs.
            Init();
        }

        #endregion Privates

        #region Publics

        #region Properties

        /// <summary>
        /// Gets the configuration object of the importer.
        /// </summary>
        public Configuration Configuration
        {
            get
            {
                return _configuration;
            }
        }

        /// <summary>
        /// Gets/sets the default path where SoundFu should look for concertlists to import.
        /// </summary>
        public string DefaultPath
        {
            // Reads and writes straight through to the loaded configuration, so the value changes
            // whenever Init reloads it.
            get { return _configuration.LastMasterPath; }
            set { _configuration.LastMasterPath = value; }
        }

        #endregion Properties

        #region Methodes

        /// <summary>
        /// Discards everything gathered so far: a fresh log, an empty inconsistency check, empty
        /// caches and a newly loaded configuration. Because AddConcertlists calls it first, each
        /// import starts from scratch and earlier results are lost.
        /// </summary>
        private void Init()
        {
            ParserLog = new Log();
            AddressInconsistencyCheck = new AddressInconsistencyCheck();
            _data = new Dictionary<Type, HashSet<ItemBase>>();
            _data.Add(typeof(Work), new HashSet<ItemBase>());
            _data.Add(typeof(CopyrightCollectingSociety), new HashSet<ItemBase>());
            _data.Add(typeof(Author), new HashSet<ItemBase>());
            _data.Add(typeof(Artist), new HashSet<ItemBase>());
            _data.Add(typeof(Publisher), new HashSet<ItemBase>());
            _gema = new CopyrightCollectingSociety("GEMA");
            // The society is stored in _data as well, so it is exported together with the imported
            // items.
            _data[typeof(CopyrightCollectingSociety)].Add(_gema);
            _authorCache = new Dictionary<string, Author>();
            _workCache = new Dictionary<string, Work>();
            _setlists = new Dictionary<Artist, Dictionary<string, Setlist>>();
            _csvDescriptionCache = new Dictionary<PropertyInfo, CsvFieldDescriptionAttribute>();
            _rawData = new Dictionary<FileInfo, object[,]>();
            _addressCreation = new AddressCreation();

            // The configuration is loaded after ParserLog exists, so that loading problems can be
            // written to the new log.
            _configuration = Configuration.LoadConfiguration(ParserLog);

            ParserLog.ShowLogWindow(false);
        }

        #endregion Methodes

        #endregion Publics

        #region Interface IConcertlistImporter

        public Dictionary<Type, HashSet<ItemBase>> Data
        {
            get
            {
                return _data;
            }
        }

        public Log ParserLog { get; private set; }

        public AddressInconsistencyCheck AddressInconsistencyCheck { get; private set; }

        public UserControl ConfigurationControl
        {
            get
            {
                // Created once and bound to this importer; later reads return the same control.
                if (_configurationControl == null)
                {
                    _configurationControl = new ConcertlistImporterExcelSimple_ConfigurationUI();
                    _configurationControl.Init(this);
                }
                return _configurationControl;
            }
        }

        public string HelpUrlAnchor
        {
            get
            {
                return "excel-simple";
            }
        }

        /// <summary>
        /// Runs a complete import. Missing folders are logged and skipped. Every workbook found is
        /// read and imported, and the result is logged per file, judged by whether the error count
        /// grew. Progress is reported only when a worker is supplied.
        /// </summary>
        public void AddConcertlists(IEnumerable<string> folders, BackgroundWorker worker = null)
        {
            // Resets all data, so calling this twice does not merge the two imports.
            Init();
            foreach (var folderName in folders)
            {
                if (!Directory.Exists(folderName))
                {
                    ParserLog.Add("The directory [" + folderName + "] was not found.", EnumLogLevel.Error, LogMessageType.InternalError);
                    continue;
                }

                DirectoryInfo dirI = new DirectoryInfo(folderName);
                // The pattern matches .xls as well as the newer .xlsx and .xlsm extensions.
                var fileInfos = dirI.GetFiles("*.xls*");
                foreach (var concertFileInfo in fileInfos)
                {
                    // The error count before the file is compared with the count afterwards to
                    // decide between the success and the with-errors message.
                    int errBefore = ParserLog.CountByType(EnumLogLevel.Error);
                    if (worker != null)
                        worker.ReportProgress(0, "Importing file: " + concertFileInfo.Name);
                    // A null result (sheet not found) is still stored and passed on;
                    // ImportShowsFromExcel logs it and returns.
                    var concertFileSheet = ExcelFunctions.GetRawDataFromExcel(concertFileInfo.FullName, _configuration.ExcelColumnAssignmentConfiguration.ConcertlistSheetName, ParserLog);
                    _rawData.Add(concertFileInfo, concertFileSheet);
                    ImportShowsFromExcel(concertFileSheet, concertFileInfo, _configuration.ExcelColumnAssignmentConfiguration.ConcertlistSheetName, ParserLog);
                    if (errBefore == ParserLog.CountByType(EnumLogLevel.Error))
                        ParserLog.Add("Successfully imported file [" + concertFileInfo.Name + "]", EnumLogLevel.Info);
                    else
                        ParserLog.Add("Imported file [" + concertFileInfo.Name + "] with errors.", EnumLogLevel.Info);
                }
            }
        }

        public bool SaveConfiguration(Log log)
        {
            // Delegates to the lazily created control, which must already exist.
            return _configurationControl.SaveConfiguration(log);
        }

        public void ConfigurationCanceled()
        {
            _configurationControl.ResetConfiguration();
        }

        #endregion

        #region Create Methodes

        /// <summary>
        /// Finds an artist whose names contain the given name, ignoring case, or creates one and
        /// links it to any ArtistPerson or Author of the same name.
        /// </summary>
        private Artist CreateArtist(string name)
        {
            if (!_data.Keys.Contains(typeof(Artist)))
                _data.Add(typeof(Artist), new HashSet<ItemBase>());
            Artist artist = _data[typeof(Artist)].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase)) as Artist;
            if (artist == null)
            {
                artist = new Artist(name);
                _data[typeof(Artist)].Add(artist);

                AddOtherClassesOfSameEntityByName(artist, name, new List<Type> { typeof(ArtistPerson), typeof(Author) });
            }
            return artist;
        }

        private ArtistPerson CreateArtistPerson(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            // The name is normalised before the lookup, so differently formatted spellings resolve
            // to the same ArtistPerson.
            name = name.FormatPersonName();
            if (!_data.Keys.Contains(typeof(ArtistPerson)))
                _data.Add(typeof(ArtistPerson), new HashSet<ItemBase>());
            ArtistPerson ap = _data[typeof(ArtistPerson)].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase)) as ArtistPerson;
            if (ap == null)
            {
                ap = new ArtistPerson(name);
                _data[typeof(ArtistPerson)].Add(ap);
                AddOtherClassesOfSameEntityByName(ap, name, new List<Type> { typeof(Artist), typeof(Author) });
            }
            return ap;
        }

        /// <summary>
        /// Returns an author object. If name is found, the existing object is returned, otherwise a new instance is created.
        /// If parameter name is null or empty, null is returned.
        /// </summary>
        private Author CreateAuthor(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            name = name.FormatPersonName();
            if (!_data.Keys.Contains(typeof(Author)))
                _data.Add(typeof(Author), new HashSet<ItemBase>());
            Author author = _data[typeof(Author)].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase)) as Author;
            if (author == null)
            {
                author = new Author(name);
                _data[typeof(Author)].Add(author);
                // The name is split on single spaces: the last part becomes the last name and
                // everything before the last space the first name, so "A B C" gives LastName "C"
                // and FirstName "A B". A single word gives only a last name.
                string[] firstAndLastName = name.Split(" ".ToCharArray());
                author.LastName = firstAndLastName[firstAndLastName.Length - 1];
                if (firstAndLastName.Length > 1)
                    author.FirstName = name.Substring(0, name.LastIndexOf(" "));
                AddOtherClassesOfSameEntityByName(author, name, new List<Type> { typeof(Artist), typeof(ArtistPerson) });
            }
            return author;
        }

        /// <summary>
        /// Returns an instance of LiveMusicEvent for the given date and venue. If none can be found in the database, a new item will be created.
        /// </summary>
        private LiveMusicEvent CreateLiveMusicEvent(string nameOfShow, string dateOfShow, Venue venue, string artistname, int row, Log log)
        {
            if (!_data.Keys.Contains(typeof(LiveMusicEvent)))
                _data.Add(typeof(LiveMusicEvent), new HashSet<ItemBase>());
            LiveMusicEvent lme = _data[typeof(LiveMusicEvent)].FirstOrDefault(x => (x as LiveMusicEvent).Begin.OriginalValue.Equals(dateOfShow) && (x as LiveMusicEvent).Venue == venue) as LiveMusicEvent;
            if (lme == null)
            {
                lme = new LiveMusicEvent(nameOfShow);
                lme.Begin = new DateTimeValueWrapper(dateOfShow);
                lme.Venue = venue;
                // An invalid date still creates the event and keeps it; only an error is logged.
                if (!lme.Begin.Valid)
                    log.Add("The date [" + dateOfShow + "] of the show for artist [" + artistname + "] in row [" + (row + 1) + "] is not a valid date. Please correct your input data!", EnumLogLevel.Error, LogMessageType.DataError);
                _data[typeof(LiveMusicEvent)].Add(lme);
            }
            return lme;
        }

        /// <summary>
        /// Returns an instance of LivePerformance. If the name cannot be found in the database, a new item will be created.
        /// </summary>
        private LivePerformance CreateLivePerformance(Artist artist, LiveMusicEvent liveMusicEvent, string startTime, bool clearedBySociety, string transactionKey, string comment, Log log)
        {
            // The start time is normalised first so that "20.30" and "20:30" compare as equal.
            startTime = FormatStartTime(startTime, artist.Display, log);
            foreach (LivePerformance performance in liveMusicEvent.Performances)
                if (artist.Performances.Contains(performance))
                    if (performance.StartTime.Equals(startTime, StringComparison.InvariantCultureIgnoreCase))
                            return performance;
            LivePerformance result = new LivePerformance(artist.Display + " @" + liveMusicEvent.Display);
            result.StartTime = startTime;
            result.ClearedBySociety = clearedBySociety;
            result.TransactionKey = transactionKey;
            if (!string.IsNullOrWhiteSpace(comment))
                result.Comments.Add(comment);
            liveMusicEvent.Performances.Add(result);
            artist.Performances.Add(result);
            return result;
        }

        /// <summary>
        /// Returns null for an empty name, leaving the event without an organiser. It otherwise
        /// behaves like CreateVenue but passes no country to the address.
        /// </summary>
        private Organiser CreateOrganiser(string name, string street, string city, string postalcode, string postalcodeAndCity, string fileName, int row, Log log)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            if (!_data.Keys.Contains(typeof(Organiser)))
                _data.Add(typeof(Organiser), new HashSet<ItemBase>());

            var address = _addressCreation.Create(street, postalcode, city, postalcodeAndCity, string.Empty, log);
            // Every organiser row is recorded for the cross-row address consistency report,
            // whether or not an existing organiser is reused.
            AddressInconsistencyCheck.AddItem(name, address.Street, address.City, address.Postalcode, AddressInconsistencyCheckItemType.Organiser, fileName, row);

            // Name matching here is case sensitive, unlike the person lookups.
            List<ItemBase> organisersWithSameName = _data[typeof(Organiser)].Where(x => x.Names.Contains(name)).ToList();
            Organiser organiser = null;
            foreach (Organiser org in organisersWithSameName)
            {
                if (AddressItemSimilar(org.Address, address))
                {
                    organiser = org;
                    break;
                }
            }

            if (organiser == null)
            {
                organiser = new Organiser(name);
                organiser.Address = address;
                _data[typeof(Organiser)].Add(organiser);
            }
            // Fills missing parts of the stored address from this row and warns about conflicting
            // parts. For a new organiser the stored address is this row's address.
            UpdateAddressItem(organiser.Address, address, organiser, log);
            return organiser;
        }

        /// <summary>
        /// Create or get an instance of Publisher.
        /// If the publisher does not exist, it will be created.
        /// </summary>
        private Publisher CreatePublisher(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            Publisher result = _data[typeof(Publisher)].FirstOrDefault(x => x.Names.Contains(name)) as Publisher;
            if (result == null)
            {
                result = new Publisher(name);
                _data[typeof(Publisher)].Add(result);
            }
            return result;
        }

        /// <summary>
        /// Returns an instance of Venue. If the name cannot be found in the database, a new item will be created.
        /// If parameter name is null or empty, null is returned.
        /// </summary>
        private Venue CreateVenue(string name, string street, string city, string postalcode, string postalcodeAndCity, string country, string fileName, int row, Log log)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                log.Add("Venue name is missing in row [" + (row + 1) + "] in file [" + fileName + "]", EnumLogLevel.Error, LogMessageType.DataError);
                return null;
            }
            if (!_data.Keys.Contains(typeof(Venue)))
                _data.Add(typeof(Venue), new HashSet<ItemBase>());

            // The address is built from the separate street, postal code and city cells, from the
            // combined postal code and city cell, and from the country.
            var address = _addressCreation.Create(street, postalcode, city, postalcodeAndCity, country, log);
            AddressInconsistencyCheck.AddItem(name, address.Street, address.City, address.Postalcode, AddressInconsistencyCheckItemType.Venue, fileName, row);

            // Candidates are collected first; a venue with the same name but a clearly different
            // address becomes a separate Venue.
            List<ItemBase> venuesWithSameName = _data[typeof(Venue)].Where(x => x.Names.Contains(name)).ToList();
            Venue venue = null;
            foreach (Venue ven in venuesWithSameName)
            {
                if (AddressItemSimilar(ven.Address, address))
                {
                    venue = ven;
                    break;
                }
            }

            if (venue == null)
            {
                venue = new Venue(name);
                venue.Address = address;
                _data[typeof(Venue)].Add(venue);
            }
            UpdateAddressItem(venue.Address, address, venue, log);

            return venue;
        }

        /// <summary>
        /// Returns an instance of Work for a work with the specified name and composer, other
        /// data are ignored, except performing artist, which will be added if not already existing.
        /// If the name is not already existing, a new instance is created.
        /// </summary>
        private Work CreateWork(string name, string composer, string editor, string verlag, string workNumber, Artist performingArtist, Log log)
        {
            Author composerAsAuthor = CreateAuthor(composer);
            Author editorAsAuthor = CreateAuthor(editor);
            Publisher verlagPublisher = CreatePublisher(verlag);
            // The composer author is non-null here only because GetSetlist rejects rows without a
            // composer before calling this method.
            Work w = GetWorkFromDatabase(name, composerAsAuthor, workNumber);

            WorkRegisteredWithSociety wrws = null;
            // A society registration is created only for a non-blank work number; without it no
            // ownership shares are created below.
            if (!string.IsNullOrWhiteSpace(workNumber))
                wrws = WorkRegisteredWithSociety.Create(w, _gema, workNumber, log);

            AuthorWorkRightShare.Create(composerAsAuthor, EnumAuthorRole.Composer, w);
            if (wrws != null)
                OwnershipShareAuthor.Create(composerAsAuthor, EnumAuthorRole.Composer, w, wrws);

            if (editorAsAuthor != null)
            {
                AuthorWorkRightShare.Create(editorAsAuthor, EnumAuthorRole.Arranger, w);
                if (wrws != null)
                    OwnershipShareAuthor.Create(editorAsAuthor, EnumAuthorRole.Arranger, w, wrws);
            }
            // A publisher is recorded only as an ownership share of the registration, so it is
            // dropped when the work has no work number.
            if (verlagPublisher != null && wrws != null)
                OwnershipSharePublisher.Create(verlagPublisher, EnumPublisherRole.Original, w, wrws);

            // Each artist is added once, although the same work may appear in several setlists or
            // rows.
            if (!w.PerformingArtists.Contains(performingArtist))
                w.PerformingArtists.Add(performingArtist);

            return w;
        }

        #endregion

        #region Import Data from Excel File

        /// <summary>
        /// Looks up the first item with the same name, ignoring case, in each listed type present
        /// in _data. When one is found, the link is added on both sides so either item reaches the
        /// other.
        /// </summary>
        private void AddOtherClassesOfSameEntityByName(ItemBase source, string name, IEnumerable<Type> possibleTypes)
        {
            foreach (var type in possibleTypes)
            {
                if (_data.Keys.Contains(type))
                {
                    ItemBase otherClass = _data[type].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase));
                    if (otherClass != null)
                    {
                        source.OtherClassesOfSameEntity.Add(otherClass);
                        otherClass.OtherClassesOfSameEntity.Add(source);
                    }
                }
            }
        }

        /// <summary>
        /// Processes one concert sheet row by row. Empty rows, cleared rows (when configured) and
        /// rows outside the date range are skipped silently. Rows missing date, venue or setlist
        /// are logged and skipped. A row that passes resolves artist, setlist, venue, event,
        /// organiser and performance in that order.
        /// </summary>
        private void ImportShowsFromExcel(object[,] showFileSheet, FileInfo fileInfo, string concertSheetName, Log log)
        {
            if (showFileSheet == null)
            {
                log.Add("Did not find the sheet with the concert data in file [" + fileInfo.Name + "]. Probably the name of the sheet in your Excel file is different to the name [" + concertSheetName + "] in the configuration.", EnumLogLevel.Error);
                return;
            }
            // FirstDataRow is one-based while the array is zero-based, so a FirstDataRow of 2
            // starts at index 1.
            for (int i = _configuration.ExcelColumnAssignmentConfiguration.FirstDataRow - 1; i < showFileSheet.GetLength(0); i++)
            {
                if (showFileSheet.IsWholeRowEmpty(i))
                    continue;

                string comment = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.Comment, "Comment", fileInfo.Name, log);
                // Any non-blank text in the check column counts as already settled.
                bool cleared = !string.IsNullOrWhiteSpace(GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.CheckShow, "Already settled", fileInfo.Name, log));
                if (_configuration.ImportRestrictionConfiguration.IgnoreCleared && cleared)
                    continue;

                string nameOfArtist = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.Artist, "Artist", fileInfo.Name, log);
                if (string.IsNullOrWhiteSpace(nameOfArtist))
                    nameOfArtist = Path.GetFileNameWithoutExtension(fileInfo.Name);
                Artist artist = CreateArtist(nameOfArtist);

                // Header and records
                // -------------------
                string eventHappened = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.EventDate, "Event Date", fileInfo.Name, log);
                if (string.IsNullOrWhiteSpace(eventHappened))
                {
                    log.Add("Error in concert list of file [" + fileInfo.Name + "] in line [" + (i + 1) + "]: Day of show (Column " + _configuration.ExcelColumnAssignmentConfiguration.EventDate + ") not set, but is mandatory. Entry skipped.", EnumLogLevel.Error, LogMessageType.DataError);
                    continue;
                }
                DateTime asDateTime;
                if (DateTime.TryParse(eventHappened, out asDateTime))
                {
                    // A parsable date is rewritten as day.month.year, so the same day written in
                    // different formats maps to one event in CreateLiveMusicEvent.
                    eventHappened = asDateTime.ToString("dd.MM.yyyy");
                }
                // When the date did not parse, asDateTime is DateTime.MinValue, so a set From
                // bound excludes the row while a Till bound keeps it.
                if (_configuration.ImportRestrictionConfiguration.From != null && _configuration.ImportRestrictionConfiguration.From > asDateTime ||
                    _configuration.ImportRestrictionConfiguration.Till != null && _configuration.ImportRestrictionConfiguration.Till < asDateTime)
                    continue;

                var timeOfShow = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.TimeOfShow, "Time of Show", fileInfo.Name, log) ?? string.Empty;
                // Only the part before the first hyphen is kept, so "20:00 - 22:00" yields
                // "20:00".
                var timeOfShowAsArray = timeOfShow.Split(("-").ToCharArray());
                timeOfShow = timeOfShowAsArray[0].Trim();

                TimeSpan time;
                // A bad or missing time only warns; the row is still imported with that text as
                // start time.
                if (!TimeSpan.TryParse(timeOfShow, out time))
                    log.Add("Warning for concert list of file [" + fileInfo.Name + "] in line [" + (i + 1) + "]: Time of show (Column " + _configuration.ExcelColumnAssignmentConfiguration.TimeOfShow + ") not set or wrong format.", EnumLogLevel.Warning, LogMessageType.DataError);

                string country = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.VenueCountry, "Venue Country", fileInfo.Name, log);
                string nameOfVenue = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.VenueName, "Venue Name", fileInfo.Name, log);
                if (string.IsNullOrWhiteSpace(nameOfVenue))
                {
                    log.Add("Error in concert list of file [" + fileInfo.Name + "] in line [" + (i + 1) + "]: Venue name (Column " + _configuration.ExcelColumnAssignmentConfiguration.VenueName + ") not set, but is mandatory. Entry skipped.", EnumLogLevel.Error, LogMessageType.DataError);
                    continue;
                }

                string setlistName = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.Setlist, "Setlist", fileInfo.Name, log);
                if (string.IsNullOrWhiteSpace(setlistName))
                {
                    // This message is added without an explicit level, unlike the other skip
                    // messages.
                    log.Add("Setlist number is missing for artist [" + artist + "] in file [" + fileInfo.Name + "] in line [" + (i + 1) + "].");
                    continue;
                }
                // A null setlist means its sheet could not be read; that error is logged inside
                // GetSetlist and the row is skipped.
                Setlist setlist = GetSetlist(fileInfo, artist, setlistName, log);
                if (setlist == null)
                    continue;

                string nameOfShow = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.EventName, "Event name", fileInfo.Name, log);
                if (string.IsNullOrWhiteSpace(nameOfShow))
                    nameOfShow = nameOfVenue + ", " + eventHappened;

                var venue = CreateVenue(nameOfVenue, GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.VenueStreet, "Venue Street", fileInfo.Name, log),
                                                     GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.VenueCity, "Venue City", fileInfo.Name, log),
                                                     GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.VenuePostalcode, "Venue Postalcode", fileInfo.Name, log),
                                                     GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.VenuePostalcodeAndCity, "Venue Postalcode and City", fileInfo.Name, log),
                                                     country,
                                                     fileInfo.FullName,
                                                     i,
                                                     log);

                // Now create the live music event
                LiveMusicEvent lme = CreateLiveMusicEvent(nameOfShow, eventHappened, venue, nameOfArtist, i, log);
                // Each row overwrites the event type and organiser, so for a shared event the last
                // row wins.
                lme.EventType = GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.ShowType, "Show Type", fileInfo.Name, log);

                lme.Organiser = CreateOrganiser(GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.OrganiserName, "Organiser Name", fileInfo.Name, log),
                                                GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.OrganiserStreet, "Organiser Street", fileInfo.Name, log),
                                                GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.OrganiserCity, "Organiser City", fileInfo.Name, log),
                                                GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.OrganiserPostalcode, "Organiser Postalcode", fileInfo.Name, log),
                                                GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.OrganiserPostalcodeAndCity, "Organiser Postalcode and City", fileInfo.Name, log),
                                                fileInfo.FullName,
                                                i,
                                                log);

                // Liveperformance
                LivePerformance lp = CreateLivePerformance(artist, lme, timeOfShow, cleared, GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.SocietyReferenceCode, "Society reference code", fileInfo.Name, log), comment, log);
                // The setlist and band leader are set on every row, also when
                // CreateLivePerformance returned an existing performance.
                lp.Setlist = setlist;
                lp.BandLeader = CreateArtistPerson(GetStringFromCell(showFileSheet, i, _configuration.ExcelColumnAssignmentConfiguration.Bandleader, "Bandleader", fileInfo.Name, log));
            }
        }

        /// <summary>
        /// Returns the setlist of the artist, filled based on the imported file.
        /// </summary>
        private Setlist GetSetlist(FileInfo concertFile, Artist artist, string nameOfSetlist, Log log)
        {
            if (!_setlists.ContainsKey(artist))
                _setlists.Add(artist, new Dictionary<string, Setlist>());
            // Setlist names are compared exactly, so "1" and " 1" would load the same sheet twice
            // under different keys.
            foreach (var item in _setlists[artist])
                if (item.Key.Equals(nameOfSetlist))
                    return item.Value;
            string nameOfSetlistSheet = "Setliste " + nameOfSetlist;
            var setlistFileSheet = ExcelFunctions.GetRawDataFromExcel(concertFile.FullName, nameOfSetlistSheet, log);
            if (setlistFileSheet == null)
            {
                log.Add("Unable to read setlist sheet [" + nameOfSetlistSheet + "] of artist [" + artist.Display + "]. Please check spelling/existence of the setlist sheet.", EnumLogLevel.Error, LogMessageType.ExcelSheetError);
                // A failed read is not cached, so every later row naming this setlist tries the
                // sheet again and logs again.
                return null;
            }
            Setlist setlist = new Setlist(nameOfSetlistSheet + " of " + artist.Display);
            _setlists[artist].Add(nameOfSetlist, setlist);
            for (int i = 1; i < setlistFileSheet.GetLength(0); i++)
            {
                if (setlistFileSheet.IsWholeRowEmpty(i))
                    continue;

                // read title/composer/editor data and create corresponding instances
                string title = setlistFileSheet.GetStringFromCell(i, 0).Trim();
                string workNumber = setlistFileSheet.GetStringFromCell(i, 1).Trim();
                // All spaces are removed so that "123 45" and "12345" give the same work key and
                // registration.
                while (workNumber.IndexOf(" ") >= 0)
                    workNumber = workNumber.Replace(" ", "");
                string composer = setlistFileSheet.GetStringFromCell(i, 2).Trim();
                string edition = setlistFileSheet.GetStringFromCell(i, 3).Trim();
                string publisher = setlistFileSheet.GetStringFromCell(i, 4).Trim();
                if (string.IsNullOrWhiteSpace(title))
                {
                    log.Add("Title is missing in setlist [" + nameOfSetlistSheet + "] of artist [" + artist.NameDisplay + "] in row [" + (i + 1) + "]. Title is mandatory.", EnumLogLevel.Error, LogMessageType.DataError);
                    continue;
                }
                if (string.IsNullOrWhiteSpace(composer))
                {
                    log.Add("Composer name is missing in setlist [" + nameOfSetlistSheet + "] of artist [" + artist.NameDisplay + "] in row [" + (i + 1) + "]. Composer name is mandatory.", EnumLogLevel.Error, LogMessageType.DataError);
                    continue;
                }
                Work work = CreateWork(title, composer, edition, publisher, workNumber, artist, log);
                setlist.Works.Add(work);
            }
            return setlist;
        }

        /// <summary>
        /// Will search the database for a work by name and compser. If higher accuracy is required, the GEMA workcode may be set.
        /// If no work can be found, a new instance with the specified data will be returned and stored in the database.
        /// </summary>
        private Work GetWorkFromDatabase(string name, Author composer, string workNumber)
        {
            // The key has no separators: the lowercased title, then the composer's display text,
            // then the work number. The title match therefore ignores case while composer and
            // number must match exactly.
            string mapKey = name.ToLower() + composer.Display + workNumber;
            Work result = null;
            _workCache.TryGetValue(mapKey, out result);
            if (result == null)
            {
                result = Work.Create(name);
                _workCache.Add(mapKey, result);
                _data[typeof(Work)].Add(result);
            }
            return result;
        }

        /// <summary>
        /// Replaces dots with colons and returns the result if it parses as a TimeSpan, for example
        /// "20.15" becomes "20:15". An unparsable value is logged and returned unchanged, and a
        /// blank value becomes empty.
        /// </summary>
        private string FormatStartTime(string startTime, string artistName, Log log)
        {
            // hh:mm
            string formattedTime = startTime;
            formattedTime = startTime.Replace(".", ":");
            if (string.IsNullOrWhiteSpace(startTime))
                return string.Empty;

            TimeSpan temp;
            if (TimeSpan.TryParse(formattedTime, out temp))
                return formattedTime;
            else
            {
                log.Add("Unable to interprete the string [" + startTime + "] of artist [" + artistName + "] as start time", EnumLogLevel.Warning, LogMessageType.DataError);
                return startTime;
            }
        }

        /// <summary>
        /// Counts fields that are filled on both sides yet differ, ignoring case. Addresses are
        /// judged different only when postal code, city and street all conflict, so a blank field
        /// on either side always makes them similar.
        /// </summary>
        private bool AddressItemSimilar(Address one, Address two)
        {
            int difference = 0;
            if (!string.IsNullOrWhiteSpace(one.Postalcode) && !string.IsNullOrWhiteSpace(two.Postalcode) && !one.Postalcode.Equals(two.Postalcode, StringComparison.OrdinalIgnoreCase))
                difference++;
            if (!string.IsNullOrWhiteSpace(one.City) && !string.IsNullOrWhiteSpace(two.City) && !one.City.Equals(two.City, StringComparison.OrdinalIgnoreCase))
                difference++;
            if (!string.IsNullOrWhiteSpace(one.Street) && !string.IsNullOrWhiteSpace(two.Street) && !one.Street.Equals(two.Street, StringComparison.OrdinalIgnoreCase))
                difference++;
            if (difference < 3)
                return true;
            return false;
        }

        /// <summary>
        /// Fills each blank street, postal code or city on the stored address from the new one. A
        /// differing non-blank value is only logged as a warning and never overwrites the stored
        /// value.
        /// </summary>
        private void UpdateAddressItem(Address target, Address source, ItemBase item, Log log)
        {
            if (string.IsNullOrWhiteSpace(target.Street))
                target.Street = source.Street;
            else if (!target.Street.Equals(source.Street, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(source.Street))
                log.Add("Inconsistent data for address [" + item.NameDisplay + "]. Street [" + source.Street + "] is different to [" + target.Street + "].", EnumLogLevel.Warning, LogMessageType.InconsistentData, item);

            if (string.IsNullOrWhiteSpace(target.Postalcode))
                target.Postalcode = source.Postalcode;
            else if (!target.Postalcode.Equals(source.Postalcode, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(source.Postalcode))
                log.Add("Inconsistent data for venue [" + item.NameDisplay + "]. Postalcode [" + source.Postalcode + "] is different to [" + target.Postalcode + "].", EnumLogLevel.Warning, LogMessageType.InconsistentData, item);

            if (string.IsNullOrWhiteSpace(target.City))
                target.City = source.City;
            else if (!target.City.Equals(source.City, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(source.City))
                log.Add("Inconsistent data for venue [" + item.NameDisplay + "]. City [" + target.City + "] is different to [" + source.City + "].", EnumLogLevel.Warning, LogMessageType.InconsistentData, item);
        }

        /// <summary>
        /// Reads a trimmed cell text by its configured column letter. An unconfigured column gives
        /// an empty string, an empty cell gives an empty string, and out-of-range indexes or
        /// exceptions are logged and give null, which callers must tolerate.
        /// </summary>
        private string GetStringFromCell(object[,] excelSheetData, int row, string columnName, string propertyName,string excelFileName, Log log)
        {
            if (string.IsNullOrWhiteSpace(columnName))
                return string.Empty;
            try
            {
                var column = ExcelFunctions.GetColumnNumber(columnName);
                // Column indexes from GetColumnNumber are compared against the zero-based second
                // dimension of the grid.
                if (column < 0 || column >= excelSheetData.GetLength(1))
                {
                    log.Add("The configured column number [" + ExcelFunctions.GetColumnName(column) + "] for [" + propertyName + "] is out of range. Columns in the excel sheet [" + excelFileName + "] range from [1] to [" + (excelSheetData.GetLength(1) + 1) + "].", EnumLogLevel.Error, LogMessageType.ExcelSheetError);
                    return null;
                }
                if (row < 0 || row >= excelSheetData.GetLength(0))
                {
                    log.Add("The requested row [" + (row + 1) + "] is out of range. The data rows in the excel sheet [" + excelFileName + "] range from [" + Configuration.ExcelColumnAssignmentConfiguration.FirstDataRow + "] to [" + (excelSheetData.GetLength(0) + 1) + "].", EnumLogLevel.Error, LogMessageType.ExcelSheetError);
                    return null;
                }
                if (excelSheetData[row, column] == null)
                    return string.Empty;
                // Only line breaks and spaces are trimmed; tabs and other whitespace stay.
                return excelSheetData[row, column].ToString().Trim(new char[] { '\n', '\r', ' ' });
            }
            catch (Exception ex)
            {
                log.Add("Error reading string from excel sheet [" + excelFileName + "] at row [" + (row + 1) + "], column [" + columnName + "]: " + ex.GetBaseException().Message, EnumLogLevel.Error, LogMessageType.ExcelSheetError);
                return null;
            }
        }

        #endregion
    }
}
