/*
 * Imports concert lists from a folder tree into an in-memory item graph grouped by type.
 * AddConcertlists resets all state through Init. It then treats each given path either as one
 * content folder (exactly one workbook plus the configured setlist folder) or as a parent whose
 * direct subfolders are content folders. Each workbook's concert sheet is read into a raw cell
 * grid, and ImportShowsFromExcel walks it row by row. The Create* helpers look up existing items
 * in _data by name, address, date or start time before adding new ones, so repeated rows reuse the
 * same objects. Setlists are parsed once per artist and setlist name, and all problems are written
 * to ParserLog instead of being thrown.
 */
using ConcertlistImporterDefaultGUI;
using ConcertlistImporterDefaultGUI.General;
using CymeVik;
using GalsaLin;
using GalsaLin.CSV;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

namespace ConcertlistImporterExcelHierarchical
{
    /// <summary>
    /// Implements IConcertlistImporter. After AddConcertlists runs, the results are read through
    /// Data, ParserLog and AddressInconsistencyCheck.
    /// </summary>
    internal class ConcertlistImporterExcelHierarchical_Importer : IConcertlistImporter
    {
        /// <summary>
        /// Holds the three locations that GetFileStructure has checked for one content folder. It
        /// is only built when both the workbook and the setlist folder were found.
        /// </summary>
        private class FileStructure
        {
            public FileInfo ExcelFile { get; set; }
            public DirectoryInfo SetlistDirectory { get; set; }
            public DirectoryInfo ContentDirectory { get; set; }
        }

        private Dictionary<Type, HashSet<ItemBase>> _data = null;
        /// <summary>
        /// Maps a key built from the lowercased title, the composer's Display and the work number
        /// to one Work, so the same song from several setlists becomes one object.
        /// </summary>
        private Dictionary<string, Work> _workCache = null;
        /// <summary>
        /// Caches parsed setlists per artist, keyed by the setlist text exactly as it appears in
        /// the concert list cell, so each file is parsed only once per artist and spelling.
        /// </summary>
        private Dictionary<Artist, Dictionary<string, Setlist>> _setlistsCache = null;
        private Dictionary<PropertyInfo, CsvFieldDescriptionAttribute> _csvDescriptionCache = null;
        /// <summary>
        /// Stores the raw concert sheet grid per content folder. DirectoryInfo does not override
        /// equality, so keys compare by instance and not by path.
        /// </summary>
        private Dictionary<DirectoryInfo, object[,]> _rawData = null;
        private AddressCreation _addressCreation = null;
        private Configuration _configuration = null;
        private ConcertlistImporterExcelHierarchical_Configuration _configurationControl = null;

        public Configuration Configuration { get { return _configuration; } }
        /// <summary>
        /// Reads and writes the last used path straight through the loaded configuration.
        /// </summary>
        public string DefaultPath { get { return _configuration.LastMasterPath; } set { _configuration.LastMasterPath = value; } }
        /// <summary>
        /// Gives the name of the subfolder, inside each content folder, that holds the setlist
        /// files.
        /// </summary>
        private string SETLISTDIR { get { return Configuration.NameOfSetlistFolder; } }

        internal ConcertlistImporterExcelHierarchical_Importer()
        {
            Init();
        }

        /// <summary>
        /// Replaces every cache, the configuration and both result objects, so anything from an
        /// earlier import is dropped. Messages from loading the configuration go to a local log
        /// that is handed to ShowLogWindow; they do not go to ParserLog.
        /// </summary>
        private void Init()
        {
            Log log = new Log();
            _data = new Dictionary<Type, HashSet<ItemBase>>();
            // These two sets must exist before any lookup, because AddConcertlists and
            // GetWorkFromDatabase index them directly without checking for the key first.
            _data.Add(typeof(Work), new HashSet<ItemBase>());
            _data.Add(typeof(CopyrightCollectingSociety), new HashSet<ItemBase>());
            _workCache = new Dictionary<string, Work>();
            _setlistsCache = new Dictionary<Artist, Dictionary<string, Setlist>>();
            _csvDescriptionCache = new Dictionary<PropertyInfo, CsvFieldDescriptionAttribute>();
            _rawData = new Dictionary<DirectoryInfo, object[,]>();
            _addressCreation = new AddressCreation();
            _configuration = Configuration.LoadConfiguration(log);
            ParserLog = new Log();
            AddressInconsistencyCheck = new AddressInconsistencyCheck();
            log.ShowLogWindow(false);
        }

        public Dictionary<Type, HashSet<ItemBase>> Data
        {
            get
            {
                return _data;
            }
        }

        public Log ParserLog { get; private set; }

        public AddressInconsistencyCheck AddressInconsistencyCheck { get; private set; }

        /// <summary>
        /// Creates the control on first access and passes this importer to it. SaveConfiguration
        /// and ConfigurationCanceled use _configurationControl directly, so this getter must have
        /// run before either of them is called.
        /// </summary>
        public UserControl ConfigurationControl
        {
            get
            {
                if (_configurationControl == null)
                {
                    _configurationControl = new ConcertlistImporterExcelHierarchical_Configuration();
                    _configurationControl.Init(this);
                }
                return _configurationControl;
            }
        }

        public string HelpUrlAnchor
        {
            get
            {
                return "excel-hierarchical";
            }
        }

        /// <summary>
        /// Starts every import from empty state, because it calls Init first; earlier Data and
        /// ParserLog contents are replaced. A missing path, or a folder without the expected
        /// structure, is logged and the loop moves on to the next entry.
        /// </summary>
        public void AddConcertlists(IEnumerable<string> filesOrFolders, System.ComponentModel.BackgroundWorker worker = null)
        {
            Init();
            // Registers the code-page encodings with System.Text.Encoding so that readers used
            // later in the run can resolve them.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // Creates one society object and passes it to every CreateWork call, so each work in
            // this run is registered with this same instance.
            CopyrightCollectingSociety gema = new CopyrightCollectingSociety("GEMA");
            _data[typeof(CopyrightCollectingSociety)].Add(gema);
            // filesOrFolders has to be either something like [DRIVE]:\[dir_1]\[dir_2]\[...]\[dir_n]\[artist]
            // In each of these directories can only be exactly one file in *.xls* format containing the concertlist and the setlist folder containing the Setlists
            // or: 
            // filesOrFolders has to be [DRIVE]:\[dir_1]\[dir_2]\[...]\[dir_n]
            // Somedir has to contain directories following the structure aboth plus directories that are simply ignored
            foreach (string filesOrFolder in filesOrFolders)
            {
                if (!Directory.Exists(filesOrFolder)) ParserLog.Add("The directory [" + filesOrFolder + "] was not found.", EnumLogLevel.Error, LogMessageType.DataError);
                else
                {
                    DirectoryInfo rootContentDir = new DirectoryInfo(filesOrFolder);
                    // Tests the path itself first with logging switched off. A failure here only
                    // means the path may be a parent folder, so it is not yet an error.
                    FileStructure structure = GetFileStructure(rootContentDir, false);
                    if (structure == null)
                    {
                        // Looks only at direct subfolders; deeper levels are never searched for
                        // content folders.
                        DirectoryInfo[] contentDIrs = rootContentDir.GetDirectories();
                        if (contentDIrs.Length == 0) ParserLog.Add("No appropriate structure (Excelfile + Setlistfolder) found in [" + filesOrFolder + "]. Folder and all it's content ignored.", EnumLogLevel.Warning, LogMessageType.Structure);
                        else
                        {
                            foreach (DirectoryInfo concertList in contentDIrs)
                            {
                                // Logging is switched on here, so the exact reason (workbook count
                                // or missing setlist folder) is written before the generic
                                // warning.
                                structure = GetFileStructure(concertList, true);
                                if(structure==null)ParserLog.Add("No appropriate structure (Excelfile + Setlistfolder) found in [" + concertList.FullName + "]. Folder and all it's content ignored.", EnumLogLevel.Warning, LogMessageType.Structure);
                                else ParseContentFolder(structure, gema, worker);
                            }
                        }
                    }
                    else ParseContentFolder(structure, gema, worker);
                }
            }
        }

        /// <summary>
        /// Returns null unless the folder holds exactly one workbook that is not a lock file and
        /// also holds the configured setlist subfolder. Example: Shows.xlsx plus ~$Shows.xlsx gives
        /// a count of 1 and is accepted; Shows.xlsx plus Old.xls gives 2 and is rejected. The log
        /// flag only controls whether the reason is recorded.
        /// </summary>
        private FileStructure GetFileStructure(DirectoryInfo contentFolder, bool log)
        {
            FileStructure structure = new FileStructure();
            structure.ContentDirectory = contentFolder;
            HashSet<FileInfo> excelFiles = new HashSet<FileInfo>();
            // The pattern *.xls* matches .xls, .xlsx and .xlsm alike.
            foreach (FileInfo excelCandidate in contentFolder.GetFiles("*.xls*"))
                if (!excelCandidate.Name.StartsWith("~")) excelFiles.Add(excelCandidate); // That are the lock files of the corresponding xsl file
            if (excelFiles.Count != 1)
            {
                if (log)ParserLog.Add("In the artist directory has to be exactly ONE *.xls* file with the show data. In directory [" + contentFolder.Name + "] are [" + excelFiles.Count + "] *.xls* files.", EnumLogLevel.Error, LogMessageType.Structure);
                return null;
            }
            else structure.ExcelFile = excelFiles.ElementAt(0);

            // The setlist folder name comes from the configuration and is matched as a direct
            // child of the content folder.
            if (Directory.Exists(Path.Combine(contentFolder.FullName, Configuration.NameOfSetlistFolder))) structure.SetlistDirectory = new DirectoryInfo(Path.Combine(contentFolder.FullName, Configuration.NameOfSetlistFolder));
            else
            {
                if(log)ParserLog.Add("Did not find the setlist folder [" + Configuration.NameOfSetlistFolder + "] in the content folder [" + contentFolder.FullName + "]. Unable to import the concertlist with no available setlist information.", EnumLogLevel.Error, LogMessageType.Structure);
                return null;
            }
            return structure;
        }

        /// <summary>
        /// Reports the folder to the worker at 0 percent, loads the configured concert sheet and
        /// imports its rows. The success message is written only when no new Error entries appeared
        /// during this folder; warnings do not stop it.
        /// </summary>
        private void ParseContentFolder(FileStructure contentStructure, CopyrightCollectingSociety gema, System.ComponentModel.BackgroundWorker worker)
        {
            // Records the error count before parsing, so that only errors raised for this folder
            // are compared at the end.
            int errors = ParserLog.CountByType(EnumLogLevel.Error);
            if (worker != null) worker.ReportProgress(0, "Importing directory: " + contentStructure.ContentDirectory.Name);
            // A null result is treated as a missing sheet, and nothing from this workbook is
            // imported.
            var rawShowFile = ExcelFunctions.GetRawDataFromExcel(contentStructure.ExcelFile.FullName, _configuration.ExcelColumnAssignmentConfiguration.ConcertlistSheetName, ParserLog);
            if (rawShowFile != null)
            {
                _rawData.Add(contentStructure.ContentDirectory, rawShowFile);
                ImportShowsFromExcel(rawShowFile, contentStructure.ExcelFile, gema, ParserLog);
            }
            else ParserLog.Add("There is no sheet with the name [" + _configuration.ExcelColumnAssignmentConfiguration.ConcertlistSheetName + "] in excel file [" + contentStructure.ExcelFile.FullName + "]. Unable to import concert list.", EnumLogLevel.Error, LogMessageType.FormatError);

            if (errors == ParserLog.CountByType(EnumLogLevel.Error)) ParserLog.Add("Successfully imported file [" + contentStructure.ExcelFile.Name + "]", EnumLogLevel.Success, LogMessageType.ImportSuccessfull);
        }

        /// <summary>
        /// Passes the call on to the configuration control, which must already exist through
        /// ConfigurationControl.
        /// </summary>
        public bool SaveConfiguration(Log log)
        {
            return _configurationControl.SaveConfiguration(log);
        }

        public void ConfigurationCanceled()
        {
            _configurationControl.ResetConfiguration();
        }

        /// <summary>
        /// Returns the events whose performance collection shares items with the artist's
        /// performances, as judged by ContainEqualItems. The LiveMusicEvent set is only created by
        /// CreateLiveMusicEvent, so at least one event must exist before this is called.
        /// </summary>
        internal List<LiveMusicEvent> LiveMusicEvents(Artist artist)
        {
            List<LiveMusicEvent> liveMusicEvents = new List<LiveMusicEvent>();
            foreach (LiveMusicEvent liveMusicEvent in _data[typeof(LiveMusicEvent)])
                if (liveMusicEvent.Performances.ContainEqualItems(artist.Performances)) liveMusicEvents.Add(liveMusicEvent);
            return liveMusicEvents;
        }

        /// <summary>
        /// Finds an artist by name, ignoring case, or adds a new one. Unlike persons and authors,
        /// the name is not passed through FormatPersonName first. A new artist is linked to any
        /// ArtistPerson or Author that already carries the same name.
        /// </summary>
        private Artist CreateArtist(string name)
        {
            if (!_data.Keys.Contains(typeof(Artist))) _data.Add(typeof(Artist), new HashSet<ItemBase>());
            Artist artist = _data[typeof(Artist)].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase)) as Artist;
            if (artist == null)
            {
                artist = new Artist(name);
                _data[typeof(Artist)].Add(artist);
                AddOtherClassesOfSameEntityByName(artist, name, new List<Type>(new Type[] { typeof(ArtistPerson), typeof(Author) }));
            }
            return artist;
        }

        /// <summary>
        /// Returns null for a blank name, for example an empty bandleader cell. The name is
        /// normalised before lookup, so lookups and stored names share one format.
        /// </summary>
        private ArtistPerson CreateArtistPerson(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            name = name.FormatPersonName();
            if (!_data.Keys.Contains(typeof(ArtistPerson))) _data.Add(typeof(ArtistPerson), new HashSet<ItemBase>());
            ArtistPerson artistPerson = _data[typeof(ArtistPerson)].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase)) as ArtistPerson;
            if (artistPerson == null)
            {
                artistPerson = new ArtistPerson(name);
                _data[typeof(ArtistPerson)].Add(artistPerson);
                AddOtherClassesOfSameEntityByName(artistPerson, name, new List<Type>(new Type[] { typeof(Artist), typeof(Author) }));
            }
            return artistPerson;
        }

        /// <summary>
        /// Finds or creates an author by the normalised name, ignoring case, and returns null for a
        /// blank name. FirstName and LastName are only set when the author is new.
        /// </summary>
        private Author CreateAuthor(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            name = name.FormatPersonName();
            if (!_data.Keys.Contains(typeof(Author))) _data.Add(typeof(Author), new HashSet<ItemBase>());
            Author author = _data[typeof(Author)].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase)) as Author;
            if (author == null)
            {
                author = new Author(name);
                _data[typeof(Author)].Add(author);
                // The last space-separated word becomes LastName. Example: "Anna Maria Berg" gives
                // LastName "Berg" and FirstName "Anna Maria". A single word such as "Berg" sets
                // only LastName.
                string[] firstAndLastName = name.Split(" ".ToCharArray());
                author.LastName = firstAndLastName[firstAndLastName.Length - 1];
                if (firstAndLastName.Length > 1) author.FirstName = name.Substring(0, name.LastIndexOf(" "));
                AddOtherClassesOfSameEntityByName(author, name, new List<Type>(new Type[] { typeof(Artist), typeof(ArtistPerson) }));
            }
            return author;
        }

        /// <summary>
        /// Reuses an event when its Begin equals the date text and its Venue is the same instance.
        /// This works because CreateVenue returns the existing object for a matching name and
        /// address. The show name plays no part in matching, so a reused event keeps the name from
        /// the first row that created it.
        /// </summary>
        private LiveMusicEvent CreateLiveMusicEvent(string nameOfShow, string dateOfShow, Venue venue)
        {
            if (!_data.Keys.Contains(typeof(LiveMusicEvent))) _data.Add(typeof(LiveMusicEvent), new HashSet<ItemBase>());
            LiveMusicEvent liveMusicEvent = _data[typeof(LiveMusicEvent)].FirstOrDefault(x => (x as LiveMusicEvent).Begin.Equals(dateOfShow) && (x as LiveMusicEvent).Venue == venue) as LiveMusicEvent;
            if (liveMusicEvent == null)
            {
                liveMusicEvent = new LiveMusicEvent(nameOfShow);
                liveMusicEvent.Begin = new DateTimeValueWrapper(dateOfShow);
                liveMusicEvent.Venue = venue;
                _data[typeof(LiveMusicEvent)].Add(liveMusicEvent);
            }
            return liveMusicEvent;
        }

        /// <summary>
        /// Reuses a performance that belongs to both this event and this artist and has the same
        /// formatted start time, ignoring case. So one artist at one event at "20:00" and at
        /// "22:00" gives two performances. Cleared flag, transaction key and comment are set only
        /// when the performance is new.
        /// </summary>
        private LivePerformance CreateLivePerformance(Artist artist, LiveMusicEvent liveMusicEvent, string startTime, bool clearedBySociety, string transactionKey, string comment, Log log)
        {
            // Normalises the start time before comparing, so that "20.00 Uhr" and "20:00" find the
            // same performance.
            startTime = FormatStartTime(startTime, artist.Display, log);
            foreach (LivePerformance liveMusicEventPerformance in liveMusicEvent.Performances)
                if (artist.Performances.Contains(liveMusicEventPerformance))
                    if (liveMusicEventPerformance.StartTime.Equals(startTime, StringComparison.InvariantCultureIgnoreCase)) return liveMusicEventPerformance;
            LivePerformance livePerformance = new LivePerformance(artist.Display + " @" + liveMusicEvent.Display);
            livePerformance.StartTime = startTime;
            livePerformance.ClearedBySociety = clearedBySociety;
            livePerformance.TransactionKey = transactionKey;
            if (!string.IsNullOrWhiteSpace(comment)) livePerformance.Comments.Add(comment);
            // The performance is added to both sides; the lookup above depends on it being present
            // in the artist's collection as well.
            liveMusicEvent.Performances.Add(livePerformance);
            artist.Performances.Add(livePerformance);
            return livePerformance;
        }

        /// <summary>
        /// Returns null when the name is null or empty; a whitespace-only name still creates an
        /// organiser. The address is built and recorded for the inconsistency check before the
        /// lookup, so every row is checked, including rows that reuse an organiser. An organiser is
        /// reused only when the name matches exactly (case-sensitive) and the address is equal.
        /// </summary>
        private Organiser CreateOrganiser(string name, string street, string postalcode, string city, string postalcodeAndCity, string fileName, int row, Log log)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!_data.Keys.Contains(typeof(Organiser))) _data.Add(typeof(Organiser), new HashSet<ItemBase>());
            Address address = _addressCreation.Create(street, postalcode, city, postalcodeAndCity, string.Empty, log);
            AddressInconsistencyCheck.AddItem(name, address.Street, address.City, address.Postalcode, AddressInconsistencyCheckItemType.Organiser, fileName, row);
            List<ItemBase> allOrganisers = _data[typeof(Organiser)].Where(x => x.Names.Contains(name)).ToList();
            Organiser organiser = null;
            foreach (Organiser orgCandidate in allOrganisers)
            {
                if (orgCandidate.Address.Equals(address))
                {
                    organiser = orgCandidate;
                    break;
                }
            }
            if (organiser == null)
            {
                organiser = new Organiser(name);
                organiser.Address = address;
                _data[typeof(Organiser)].Add(organiser);
            }
            return organiser;
        }

        /// <summary>
        /// Has no name check of its own because the caller already skips rows with a blank venue
        /// name. A missing postcode is logged as an error, but the venue is still created and
        /// returned.
        /// </summary>
        private Venue CreateVenue(string name, string street, string postalcode, string city, string postalcodeAndCity, string country, string fileName, int row, Log log)
        {
            if (!_data.Keys.Contains(typeof(Venue))) _data.Add(typeof(Venue), new HashSet<ItemBase>());
            Address address = _addressCreation.Create(street, postalcode, city, postalcodeAndCity, country, log);
            AddressInconsistencyCheck.AddItem(name, address.Street, address.City, address.Postalcode, AddressInconsistencyCheckItemType.Venue, fileName, row);
            // The row is a zero-based grid index, so adding 1 gives the row number shown in the
            // spreadsheet.
            if (string.IsNullOrWhiteSpace(address.Postalcode)) log.Add("Missing postalcode for venue in concertlist [" + fileName + "] in row [" + (row + 1) + "]. Postalcode is neccessary to identify a concert.", EnumLogLevel.Error, LogMessageType.DataError);
            // Name matching here is case-sensitive, unlike the artist and person lookups; the same
            // name with a different address yields a separate venue.
            List<ItemBase> allVenue = _data[typeof(Venue)].Where(x => x.Names.Contains(name)).ToList();
            Venue venue = null;
            foreach (Venue venueCandidate in allVenue)
            {
                if (venueCandidate.Address.Equals(address))
                {
                    venue = venueCandidate;
                    break;
                }
            }
            if (venue == null)
            {
                venue = new Venue(name);
                venue.Address = address;
                _data[typeof(Venue)].Add(venue);
            }
            return venue;
        }

        /// <summary>
        /// Finds or creates a society by exact, case-sensitive name.
        /// </summary>
        private CopyrightCollectingSociety CreateCoyprightCollectingSociety(string name)
        {
            if (!_data.Keys.Contains(typeof(CopyrightCollectingSociety))) _data.Add(typeof(CopyrightCollectingSociety), new HashSet<ItemBase>());
            CopyrightCollectingSociety society = _data[typeof(CopyrightCollectingSociety)].FirstOrDefault(x => x.Names.Contains(name)) as CopyrightCollectingSociety;
            if (society == null)
            {
                society = new CopyrightCollectingSociety(name);
                _data[typeof(CopyrightCollectingSociety)].Add(society);
            }
            return society;
        }

        /// <summary>
        /// Returns null for a blank name, and that null is passed on to
        /// OwnershipSharePublisher.Create by CreateWork. Otherwise the publisher is matched by
        /// name, ignoring case.
        /// </summary>
        private Publisher CreatePublisher(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            if (!_data.Keys.Contains(typeof(Publisher))) _data.Add(typeof(Publisher), new HashSet<ItemBase>());
            Publisher publisher = _data[typeof(Publisher)].FirstOrDefault(x => x.Names.Contains(name, StringComparer.InvariantCultureIgnoreCase)) as Publisher;
            if (publisher == null)
            {
                publisher = new Publisher(name);
                _data[typeof(Publisher)].Add(publisher);
            }
            return publisher;
        }

        /// <summary>
        /// Authors are created first because the work key needs the composer's Display, so the
        /// composer must not be blank; GetSetlist skips such entries before calling here. The
        /// editor is null when blank. The society registration is built before the ownership shares
        /// because each share takes it as an argument.
        /// </summary>
        private Work CreateWork(string name, string composer, string editor, string workNumber, string verlag, CopyrightCollectingSociety gema, Log log)
        {
            Author composerAsAuthor = CreateAuthor(composer);
            Author editorAsAuthor = CreateAuthor(editor);
            Work work = GetWorkFromDatabase(name, composerAsAuthor, workNumber);
            WorkRegisteredWithSociety workRegisteredWithSociety = WorkRegisteredWithSociety.Create(work, gema, workNumber, log);
            AuthorWorkRightShare.Create(composerAsAuthor, EnumAuthorRole.Composer, work);
            OwnershipShareAuthor.Create(composerAsAuthor, EnumAuthorRole.Composer, work, workRegisteredWithSociety);
            AuthorWorkRightShare.Create(editorAsAuthor, EnumAuthorRole.Arranger, work);
            OwnershipShareAuthor.Create(editorAsAuthor, EnumAuthorRole.Arranger, work, workRegisteredWithSociety);
            Publisher publisher = CreatePublisher(verlag);
            OwnershipSharePublisher.Create(publisher, EnumPublisherRole.Original, work, workRegisteredWithSociety);
            return work;
        }

        /// <summary>
        /// Links the new item in both directions to the first existing item, in each listed type,
        /// whose names contain the same name (ignoring case). Types that have no set in _data yet
        /// are skipped.
        /// </summary>
        private void AddOtherClassesOfSameEntityByName(ItemBase source, string name, IEnumerable<Type> possibleTypes)
        {
            foreach (Type possibleType in possibleTypes)
            {
                if (_data.Keys.Contains(possibleType))
                {
                    ItemBase sameEntity = _data[possibleType].FirstOrDefault(x => x.Names.Contains(name, StringComparer.OrdinalIgnoreCase));
                    if (sameEntity != null)
                    {
                        source.OtherClassesOfSameEntity.Add(sameEntity);
                        sameEntity.OtherClassesOfSameEntity.Add(source);
                    }
                }
            }
        }

        /// <summary>
        /// Brings a start time to "H:mm" style text. Example: "20.30 Uhr" becomes "20:30 ", splits
        /// on the space to "20:30", and parses. "21h" becomes "21", gets ":00" added and gives
        /// "21:00". Parsing uses DateTime.TryParse only as a check, so the text is returned, not a
        /// DateTime. When the text does not parse, a warning is logged and the original string is
        /// returned unchanged.
        /// </summary>
        private string FormatStartTime(string startTime, string artistName, Log log)
        {
            if (string.IsNullOrWhiteSpace(startTime)) return string.Empty;
            string formattedStartTime = string.Empty;
            formattedStartTime = startTime.Replace(".", ":");
            formattedStartTime = formattedStartTime.Replace("Uhr", "");
            formattedStartTime = formattedStartTime.Replace("uhr", "");
            // Removes every "h", not only a trailing one.
            formattedStartTime = formattedStartTime.Replace("h", "");
            formattedStartTime = formattedStartTime.Replace("24:00", "00:00");
            formattedStartTime = formattedStartTime.Replace("bis", "-"); // randomely a "-" is replaced bei a character similar to "–" that is not parsed corectly
            DateTime checkTimeConversionDummy;
            // Splits on hyphen, en dash and space, so a range such as "20 - 22" keeps only its
            // first part, which becomes "20:00".
            string[] split = formattedStartTime.Split("-– ".ToCharArray());
            if (split.Length > 1)
            {
                string firstPartOfResult = split[0].Trim().IndexOf(":") < 0 ? split[0].Trim() + ":00" : split[0].Trim();
                if (DateTime.TryParse(firstPartOfResult, out checkTimeConversionDummy)) return firstPartOfResult;
            }
            else
            {
                string result = formattedStartTime.IndexOf(":") < 0 ? formattedStartTime + ":00" : formattedStartTime;
                if (DateTime.TryParse(result, out checkTimeConversionDummy)) return result;
            }
            log.Add("Unable to interprete the string [" + startTime + "] of artist [" + artistName + "] as start time", EnumLogLevel.Warning, LogMessageType.StartTimeFormat);
            return startTime;
        }

        /// <summary>
        /// Looks up the work in _workCache rather than an external store. Only the title is
        /// lowercased. Example: "Song", composer Display "Berg", number "123" gives key
        /// "songBerg123". A new work is also added to the Work set in _data.
        /// </summary>
        private Work GetWorkFromDatabase(string name, Author composer, string workNumber)
        {
            string key = name.ToLower() + composer.Display + workNumber;
            Work work = null;
            _workCache.TryGetValue(key, out work);
            if (work == null)
            {
                work = Work.Create(name);
                _workCache.Add(key, work);
                _data[typeof(Work)].Add(work);
            }
            return work;
        }

        /// <summary>
        /// Returns an empty string when no column is configured or the cell is empty. It returns
        /// null when the column or row is out of range or reading throws, and the trimmed text
        /// otherwise. Most callers test with IsNullOrWhiteSpace, which treats null and empty the
        /// same. The row is a zero-based index into the grid.
        /// </summary>
        private string GetStringFromCell(object[,] excelSheetData, int row, string columnName, string propertyName, string excelFileName, Log log)
        {
            if (string.IsNullOrWhiteSpace(columnName)) return string.Empty;
            try
            {
                int column = ExcelFunctions.GetColumnNumber(columnName);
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

                if (excelSheetData[row, column] == null) return string.Empty;
                // Trims only carriage returns, line feeds and spaces; tabs and other whitespace
                // stay.
                return excelSheetData[row, column].ToString().Trim(new char[] { '\r', '\n', ' ' });
            }
            catch (Exception e)
            {
                log.Add("Error reading string from excel sheet [" + excelFileName + "] at row [" + (row + 1) + "], column [" + columnName + "]: " + e.GetBaseException().Message, EnumLogLevel.Error, LogMessageType.ExcelSheetError);
                return null;
            }
        }

        /// <summary>
        /// Walks the grid from the configured first data row to the end. Each row is either skipped
        /// or turned into venue, event, organiser, artist, setlist and performance objects. Every
        /// path through the loop ends with row++, so each row is visited once.
        /// </summary>
        private void ImportShowsFromExcel(object[,] showFileSheet, FileInfo fileInfo, CopyrightCollectingSociety gema, Log log)
        {
            if (showFileSheet == null) return;
            // FirstDataRow is counted from 1 in the configuration, so subtracting 1 gives the
            // zero-based grid index; for example 3 gives index 2.
            int row = Configuration.ExcelColumnAssignmentConfiguration.FirstDataRow - 1;
            string eventName;
            while (row < showFileSheet.GetLength(0))
            {
                #region SkipRowCheck

                // No Event in row => Skip
                if (showFileSheet.IsWholeRowEmpty(row)) { row++; continue; }

                // Show should be ignored due to comment on show state in the concertlist => Skip
                string comment = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.Comment, "Comment", fileInfo.Name, log);
                // The exact text "nicht melden", ignoring case, marks a row that must not be
                // imported.
                bool ignore = "nicht melden".Equals(comment, StringComparison.InvariantCultureIgnoreCase);

                string showIsCleared = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.CheckShow, "Already settled", fileInfo.Name, log);
                // Any non-blank text in the check column counts as cleared; a null from a read
                // error counts as not cleared.
                bool cleared = (string.IsNullOrWhiteSpace(showIsCleared)) ? false : true;

                // Cleared rows are skipped only when IgnoreCleared is set; otherwise the flag is
                // carried into the performance as ClearedBySociety.
                if (ignore || (Configuration.ImportRestrictionConfiguration.IgnoreCleared && cleared)) { row++; continue; }
                #endregion

                // Read concert list data

                #region Check Ranged Import Boudaries we are currently in
                string eventDate = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.EventDate, "Event date", fileInfo.Name, log);
                if (string.IsNullOrWhiteSpace(eventDate))
                {
                    log.Add("Error in concert list of file [" + fileInfo.Name + "] in line [" + (row + 1) + "]: Day of event (Column " + Configuration.ExcelColumnAssignmentConfiguration.EventDate + ") not set, but is mandatory. Entry skipped.", EnumLogLevel.Error, LogMessageType.DataError);
                    row++; continue;
                }
                else
                {
                    DateTime eventDateFeedback;
                    // A parsable date is rewritten as dd.MM.yyyy so that event lookups compare one
                    // format. An unparsable date keeps its raw text, and eventDateFeedback stays
                    // DateTime.MinValue for the range test below, so a configured From bound then
                    // skips the row.
                    if (DateTime.TryParse(eventDate, out eventDateFeedback)) eventDate = eventDateFeedback.ToString("dd.MM.yyyy"); // Unify format of date (Configuration can use this format of date string)
                    // The bounds are inclusive: only dates strictly before From or strictly after
                    // Till are skipped.
                    if ((Configuration.ImportRestrictionConfiguration.From.HasValue && Configuration.ImportRestrictionConfiguration.From > eventDateFeedback) ||
                        (Configuration.ImportRestrictionConfiguration.Till.HasValue && Configuration.ImportRestrictionConfiguration.Till < eventDateFeedback))  // Event is outside configured Import Range
                    { row++; continue; } // Event is not in range => skip
                }
                #endregion

                // event not outside import Range, add it

                string venueName = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.VenueName, "Venue name", fileInfo.Name, log);
                if (string.IsNullOrWhiteSpace(venueName))
                {
                    log.Add("Error in concert list of artist [" + fileInfo.Name + "] in line [" + (row + 1) + "]: Venue name (Column " + Configuration.ExcelColumnAssignmentConfiguration.EventDate + ") not set, but is mandatory. Entry skipped.", EnumLogLevel.Error, LogMessageType.DataError);
                    row++; continue;
                }

                string venuePostalcode = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.VenuePostalcode, "Venue Postalcode", fileInfo.Name, log);
                string venuePostalcodeAndCity = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.VenuePostalcodeAndCity, "Venue Postalcode and City", fileInfo.Name, log);
                // Either the separate postcode column or the combined postcode-and-city column is
                // enough; the row is skipped only when both are blank.
                if (string.IsNullOrWhiteSpace(venuePostalcode) && string.IsNullOrWhiteSpace(venuePostalcodeAndCity))
                {
                    log.Add("Error in concert list of artist [" + fileInfo.Name + "] in line [" + (row + 1) + "]: Venue postalcode (Column " + (Configuration.ExcelColumnAssignmentConfiguration.OneStringVenuePostalCodeCity ? Configuration.ExcelColumnAssignmentConfiguration.VenuePostalcodeAndCity : Configuration.ExcelColumnAssignmentConfiguration.VenuePostalcode) + ") not set, but is mandatory. Entry skipped.", EnumLogLevel.Error, LogMessageType.DataError);
                    row++; continue;
                }

                string artistName = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.Artist, "Artist", fileInfo.Name, log);
                // Without an artist cell, the name of the folder holding the workbook is used as
                // the artist.
                if (string.IsNullOrWhiteSpace(artistName)) artistName = fileInfo.Directory.Name;
                Artist artist = CreateArtist(artistName);
                // Null is turned into an empty string because the setlist cache uses this value as
                // a dictionary key.
                string setlist = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.Setlist, "Setlist", fileInfo.Name, log) ?? string.Empty;
                Setlist setlistForPerformance = GetSetlist(fileInfo, setlist, artist, ignore, gema, log);
                // The artist was already created above, so it stays in Data even when the row is
                // skipped here.
                if (setlistForPerformance == null) { row++; continue; } // skip if no setlist is available, songs can't be added to cues if no setlist is available
                // Marks the artist as a performer of each work in the setlist, adding it once per
                // work.
                foreach (Work song in setlistForPerformance.Works) if (!song.PerformingArtists.Contains(artist)) song.PerformingArtists.Add(artist);

                eventName = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.EventName, "Event name", fileInfo.Name, log);
                // When no event name is given, it defaults to "venue, date", for example
                // "Stadthalle, 04.05.2019".
                if (string.IsNullOrWhiteSpace(eventName)) eventName = venueName + ", " + eventDate;
                Venue venue = CreateVenue(venueName, GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.VenueStreet, "Venue street", fileInfo.Name, log), venuePostalcode, GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.VenueCity, "Venue City", fileInfo.Name, log), venuePostalcodeAndCity, GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.VenueCountry, "Venue Country", fileInfo.Name, log), fileInfo.FullName, row, log);
                LiveMusicEvent liveMusicEvent = CreateLiveMusicEvent(eventName, eventDate, venue);
                // The event type is set again by every row that reuses this event, so the last
                // such row wins.
                liveMusicEvent.EventType = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.ShowType, "Show Type", fileInfo.Name, log);
                string organiserName = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.OrganiserName, "Organiser name", fileInfo.Name, log);
                string organiserStreet = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.OrganiserStreet, "Organiser street", fileInfo.Name, log);
                string organiserPostalcode = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.OrganiserPostalcode, "Organiser Postalcode", fileInfo.Name, log);
                string organiserCity = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.OrganiserCity, "Organiser City", fileInfo.Name, log);
                string organiserPostalcodeAndCity = GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.OrganiserPostalcodeAndCity, "Organiser Postalcode and City", fileInfo.Name, log);
                // Like EventType, the organiser is replaced by each row that reuses the event, and
                // it may be set to null when the organiser name is empty.
                liveMusicEvent.Organiser = CreateOrganiser(organiserName, organiserStreet, organiserPostalcode, organiserCity, organiserPostalcodeAndCity, fileInfo.FullName, row, log);
                // The row's cleared flag, society reference and comment only take effect when a
                // new performance is created; a reused one keeps its first values.
                LivePerformance artistPerforsmance = CreateLivePerformance(artist, liveMusicEvent, GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.TimeOfShow, "Time of show", fileInfo.Name, log), cleared, GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.SocietyReferenceCode, "Society reference code", fileInfo.Name, log), comment, log);
                // Setlist and bandleader, by contrast, are assigned on every row, including rows
                // that reuse an existing performance.
                artistPerforsmance.Setlist = setlistForPerformance;
                artistPerforsmance.BandLeader = CreateArtistPerson(GetStringFromCell(showFileSheet, row, Configuration.ExcelColumnAssignmentConfiguration.Bandleader, "Bandleader", fileInfo.Name, log));
                row++;
            }
        }

        /// <summary>
        /// Returns the cached setlist for this artist and setlist text if one exists. Otherwise it
        /// chooses a file from the setlist folder and parses it into a new Setlist named after the
        /// file, without its extension. The result is cached only when parsing returned a list;
        /// when parsing fails, the empty new Setlist is still returned but will be parsed again on
        /// the next matching row. Null is returned only when no file could be chosen.
        /// </summary>
        private Setlist GetSetlist(FileInfo concertFile, string nameOfSetlist, Artist artist, bool ignore, CopyrightCollectingSociety gema, Log log)
        {
            // better import each setlist only once: If the destination artist is in the cache and it has the setlist in the dictionary,
            // we can simply use the cached setlist 
            if (_setlistsCache.ContainsKey(artist))
                if (_setlistsCache[artist].ContainsKey(nameOfSetlist))
                    return _setlistsCache[artist][nameOfSetlist];

            // Searches all subfolders and keeps files whose extension is exactly .csv, or contains
            // "xls", ignoring case.
            FileInfo[] fiTitellisten = new DirectoryInfo(Path.Combine(concertFile.DirectoryName, SETLISTDIR)).GetFiles("*.*", SearchOption.AllDirectories).Where(x => x.Extension.Equals(".csv", StringComparison.OrdinalIgnoreCase) || x.Extension.ContainsCaseInsensitive("xls")).ToArray();  // search also in sub folders
            Setlist result = null;
            FileInfo fiTitelliste = GetSetlistFile(fiTitellisten, nameOfSetlist, concertFile, ignore, log);
            if (fiTitelliste != null)
            {
                result = new Setlist(Path.GetFileNameWithoutExtension(fiTitelliste.Name));
                System.Collections.Generic.List<Model.ISetlistItem> setlist = ParseSetlist(fiTitelliste.FullName, log);
                if (setlist != null)
                {
                    foreach (Model.ISetlistItem setting in setlist)
                    {
                        // Entries with an empty title are skipped silently, and entries without a
                        // composer are skipped with an error, because the work key needs the
                        // composer.
                        if (!string.IsNullOrEmpty(setting.Titel))
                        {
                            if (string.IsNullOrWhiteSpace(setting.KomponistName))
                            {
                                log.Add("Composer name is missing for work [" + setting.Titel + "] in setlist [" + nameOfSetlist + "] of artist [" + artist.NameDisplay + "]. The composer name is mandatory for complaints. Please add the composer name in your data and rerun the program. Otherwise, missing settlements for the song can't be claimed.", EnumLogLevel.Error, LogMessageType.DataError);
                                continue;
                            }
                            Work work = CreateWork(setting.Titel, setting.KomponistName, setting.BearbeiterName, setting.SocietyWorkNumber, setting.VerlagName, gema, log);
                            result.Works.Add(work);
                        }
                    }
                    if (!_setlistsCache.ContainsKey(artist)) _setlistsCache.Add(artist, new Dictionary<string, Setlist>());
                    // The cache key is the cell text, so two spellings that select the same file
                    // are parsed twice and give two separate Setlist objects.
                    _setlistsCache[artist].Add(nameOfSetlist, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Chooses the parser by the file name's ending; any other ending is logged and gives null.
        /// </summary>
        private System.Collections.Generic.List<Model.ISetlistItem> ParseSetlist(string fullName, Log log)
        {
            if (fullName.EndsWith(".csv")) return ParseSetlistCsv(fullName, log);
            else if (fullName.EndsWith(".xls") || fullName.EndsWith(".xlsx")) return ParseSetlistExcel(fullName, log);
            else log.Add("Can only parse Setlists in *.csv or *.xls(x) format.", EnumLogLevel.Error, LogMsgType.DataInput);
            return null;
        }

        /// <summary>
        /// Reads the first sheet and compares the cell at grid position [0, 2] (first row, third
        /// column) with each ISetlistItem implementation's IdentifyingHeader. The first match
        /// parses the file through its own Parse method. A null grid, or no matching header, gives
        /// null.
        /// </summary>
        private System.Collections.Generic.List<Model.ISetlistItem> ParseSetlistExcel(string fullName, Log log)
        {
            object[,] rawFile = ExcelFunctions.GetRawDataFromExcel(fullName, 0, log);
            if (rawFile != null)
            {
                // Finds every ISetlistItem implementation in this assembly by reflection, so a new
                // setlist layout only needs a new class here. Activator.CreateInstance needs a
                // public parameterless constructor on each one.
                Type[] allClassTypes = Plugins.GetInterfaceImplementingTypes(Assembly.GetExecutingAssembly(), typeof(Model.ISetlistItem));
                foreach (Type classType in allClassTypes)
                {
                    Model.ISetlistItem candidate = Activator.CreateInstance(classType) as Model.ISetlistItem;
                    if (candidate.IdentifyingHeader.Equals(rawFile.GetValue(0, 2)))
                    {
                        return candidate.Parse(fullName, log);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads only the first line and picks the first implementation whose IdentifyingHeader
        /// equals that whole line exactly; that implementation then parses the full file. A read
        /// failure is logged and gives null, and an unknown header gives null without any message.
        /// </summary>
        private System.Collections.Generic.List<Model.ISetlistItem> ParseSetlistCsv(string fullName, Log log)
        {
            string firstLine = string.Empty;
            System.Collections.Generic.List<Model.ISetlistItem> result = new System.Collections.Generic.List<Model.ISetlistItem>();
            try { using (StreamReader sr = new StreamReader(fullName)) { firstLine = sr.ReadLine() ?? ""; } }
            catch (Exception e) { log.Add("Unable to read file [" + fullName + "]: " + e.GetBaseException().Message, EnumLogLevel.Error, LogMessageType.FileReadError); return null; }

            Type[] allClassTypes = Plugins.GetInterfaceImplementingTypes(Assembly.GetExecutingAssembly(), typeof(Model.ISetlistItem));
            foreach (Type classType in allClassTypes)
            {
                Model.ISetlistItem candidate = Activator.CreateInstance(classType) as Model.ISetlistItem;
                if (candidate.IdentifyingHeader.Equals(firstLine))
                {
                    return candidate.Parse(fullName, log);
                }
            }
            return null;
        }

        /// <summary>
        /// With no setlist name, exactly one file must exist in the setlist folder. With a name,
        /// files whose names contain it (ignoring case) are collected, and Excel files are
        /// preferred over CSV when both match. One candidate is returned directly, none is an
        /// error, and several fall back to an exact file-name match. Error messages are suppressed
        /// when ignore is set, and null is returned whenever no file is chosen.
        /// </summary>
        private FileInfo GetSetlistFile(FileInfo[] fiTitellisten, string nameOfSetlist, FileInfo concertFile, bool ignore, Log log)
        {
            FileInfo fiTitelliste = null;
            if (string.IsNullOrWhiteSpace(nameOfSetlist))
            {
                if (fiTitellisten.Length != 1)
                {
                    if (!ignore) log.Add("Error geting setlist for concert in file [" + concertFile.Name + "]. The name of the setlist is missing and that is only allowed if there is exactly one setlist file (*.csv) in the setlist directory. But there are [" + fiTitellisten.Length + "].", EnumLogLevel.Error, LogMessageType.FormatError);
                }
                else fiTitelliste = fiTitellisten[0];
            }
            else
            {
                List<FileInfo> allMatchingSetlists = new List<FileInfo>();
                bool hasExcelFiles = false;
                foreach (FileInfo fiTitelCandidate in fiTitellisten)
                    if (fiTitelCandidate.Name.ContainsCaseInsensitive(nameOfSetlist))
                    {
                        allMatchingSetlists.Add(fiTitelCandidate);
                        if (fiTitelCandidate.Extension.ContainsCaseInsensitive("xls")) hasExcelFiles = true;
                    }
                List<FileInfo> exclusiveExcelSettings = new List<FileInfo>();
                // When any match is an Excel file, only the Excel matches stay candidates;
                // otherwise all matches do.
                if (hasExcelFiles)
                {
                    foreach (FileInfo fiTitelCandidate in allMatchingSetlists)
                        if (fiTitelCandidate.Extension.ContainsCaseInsensitive("xls")) exclusiveExcelSettings.Add(fiTitelCandidate);
                }
                else foreach (FileInfo fiTitelCandidate in allMatchingSetlists) exclusiveExcelSettings.Add(fiTitelCandidate);
                if (exclusiveExcelSettings.Count == 1) fiTitelliste = exclusiveExcelSettings[0];
                else if (exclusiveExcelSettings.Count == 0)
                {
                    if (!ignore) log.Add("No setlist file that contains the string [" + nameOfSetlist + "] found in directory [" + concertFile.DirectoryName + "\\" + SETLISTDIR + "]", EnumLogLevel.Error, LogMessageType.Structure);
                }
                else
                {
                    // Searches the full file list, not only the filtered candidates, for a name
                    // equal to the setlist text without its extension. The last exact match in
                    // array order wins. Example: "Tour" against Tour.xlsx and Tour2.xlsx picks
                    // Tour.xlsx.
                    foreach (FileInfo fiTitelCandidate in fiTitellisten)
                        if (Path.GetFileNameWithoutExtension(fiTitelCandidate.Name).Equals(nameOfSetlist, StringComparison.InvariantCultureIgnoreCase))
                            fiTitelliste = fiTitelCandidate;
                    if (fiTitelliste == null)
                    {
                        string candidates = string.Empty;
                        foreach (FileInfo candidate in exclusiveExcelSettings)
                            candidates += candidate.Name + ", ";
                        // Removes the trailing ", " left by the loop above before the list is
                        // logged.
                        if (candidates.Length > 1) candidates = candidates.Substring(0, candidates.Length - 2);
                        if (!ignore) log.Add("More than one setlist file that contains the string [" + nameOfSetlist + "] found in directory [" + concertFile.DirectoryName + "\\" + SETLISTDIR + "]: " + candidates, EnumLogLevel.Error, LogMessageType.Structure);
                    }
                }
            }
            return fiTitelliste;
        }
    }
}
