/*
 * Builds and deduplicates the domain objects made while converting statement rows. Each Create
 * method first looks in a case-insensitive cache for its type and returns the cached object on a
 * hit; otherwise it constructs the object, records it in the per-type set exposed by Data and
 * caches it. Composite creators call the simpler ones: CreateLiveMusicEvent goes through
 * CreateVenue, which uses CreateAddress, and CreateOrganiser; CreateWork goes through
 * CreateAuthor. Addresses, performances, society registrations and right shares are attached to
 * their owners but are not added to Data. All state lives in one instance, so objects are shared
 * only among calls on that same instance.
 */
using GalsaLin.Extensions;
using GalsaLin.Logging;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GemaStatementParser.Converter
{
    /// <summary>
    /// Nothing is ever removed from the caches or sets, so deduplication lasts for the whole
    /// lifetime of an instance.
    /// </summary>
    public class NaConverterManagerDataCache
    {

        /// <summary>
        /// Maps each of the nine types registered in Init to the set of instances created so far.
        /// The Create methods index it with typeof(T) directly, so a type not added in Init would
        /// throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Type, HashSet<ItemBase>> _data;

        /// <summary>
        /// Keyed by the lookup string each Create method builds. Init gives every cache
        /// InvariantCultureIgnoreCase, so keys that differ only in letter case resolve to the same
        /// object.
        /// </summary>
        private Dictionary<string, Artist> _artistCache;
        private Dictionary<string, ArtistPerson> _artistPersonCache;
        private Dictionary<string, Author> _authorCache;
        private Dictionary<string, Work> _workCache;
        private Dictionary<string, LiveMusicEvent> _liveMusicEventCache;
        private Dictionary<string, Organiser> _organiserCache;
        private Dictionary<string, Venue> _venueCache;
        private Dictionary<string, CopyrightCollectingSociety> _copyrightCollectingSocietyCache;

        private Dictionary<string, Publisher> _publisherCache;

        public NaConverterManagerDataCache()
        {
            Init();
        }

        private void Init()
        {
            _data = new Dictionary<Type, HashSet<ItemBase>>();

            _data.Add(typeof(Artist), new HashSet<ItemBase>());
            _data.Add(typeof(LiveMusicEvent), new HashSet<ItemBase>());
            _data.Add(typeof(Venue), new HashSet<ItemBase>());
            _data.Add(typeof(Organiser), new HashSet<ItemBase>());
            _data.Add(typeof(ArtistPerson), new HashSet<ItemBase>());
            _data.Add(typeof(Work), new HashSet<ItemBase>());
            _data.Add(typeof(CopyrightCollectingSociety), new HashSet<ItemBase>());
            _data.Add(typeof(Author), new HashSet<ItemBase>());
            _data.Add(typeof(Publisher), new HashSet<ItemBase>());


            _artistCache = new Dictionary<string, Artist>(StringComparer.InvariantCultureIgnoreCase);
            _artistPersonCache = new Dictionary<string, ArtistPerson>(StringComparer.InvariantCultureIgnoreCase);
            _authorCache = new Dictionary<string, Author>(StringComparer.InvariantCultureIgnoreCase);
            _workCache = new Dictionary<string, Work>(StringComparer.InvariantCultureIgnoreCase);
            _liveMusicEventCache = new Dictionary<string, LiveMusicEvent>(StringComparer.InvariantCultureIgnoreCase);
            _organiserCache = new Dictionary<string, Organiser>(StringComparer.InvariantCultureIgnoreCase);
            _venueCache = new Dictionary<string, Venue>(StringComparer.InvariantCultureIgnoreCase);
            _copyrightCollectingSocietyCache = new Dictionary<string, CopyrightCollectingSociety>(StringComparer.InvariantCultureIgnoreCase);

            _publisherCache = new Dictionary<string, Publisher>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers see objects created after
        /// they read it and can alter the sets.
        /// </summary>
        public Dictionary<Type, HashSet<ItemBase>> Data
        {
            get
            {
                return _data;
            }
        }

        public Artist CreateArtist(string name)
        {
            // Blank or whitespace names give null instead of an object, so callers must handle a
            // missing artist.
            if (string.IsNullOrWhiteSpace(name))
                return null;

            Artist artist = null;

            if (_artistCache.TryGetValue(name, out artist))
                return artist;

            artist = new Artist(name);
            _data[typeof(Artist)].Add(artist);
            _artistCache.Add(name, artist);

            return artist;
        }


        public ArtistPerson CreateArtistPerson(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            var personName = name.FormatPersonName();

            ArtistPerson artistPerson = null;

            // The cache is looked up and filled with the raw name, while the object is built from
            // the formatted name. Two raw spellings that differ beyond letter case therefore give
            // separate objects, even when FormatPersonName turns them into the same text.
            if (_artistPersonCache.TryGetValue(name, out artistPerson))
                return artistPerson;

            artistPerson = new ArtistPerson(personName);
            // Splits on single spaces. The last token becomes LastName and everything before the
            // final space becomes FirstName, e.g. "X Y Z" gives LastName "Z" and FirstName "X Y".
            // A one-token name sets only LastName.
            var tokens = personName.Split(" ".ToCharArray());
            artistPerson.LastName = tokens[tokens.Length - 1];
            if (tokens.Length > 1)
                artistPerson.FirstName = personName.Substring(0, personName.LastIndexOf(" "));
            _data[typeof(ArtistPerson)].Add(artistPerson);
            _artistPersonCache.Add(name, artistPerson);

            return artistPerson;
        }

        internal Author CreateAuthor(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            var personName = name.FormatPersonName();

            Author author = null;

            // Uses the same raw-name keying and name splitting as CreateArtistPerson, but its own
            // cache and set, so one name can exist both as an ArtistPerson and as an Author.
            if (_authorCache.TryGetValue(name, out author))
                return author;

            author = new Author(personName);
            var tokens = personName.Split(" ".ToCharArray());
            author.LastName = tokens[tokens.Length - 1];
            if (tokens.Length > 1)
                author.FirstName = personName.Substring(0, personName.LastIndexOf(" "));
            _data[typeof(Author)].Add(author);
            _authorCache.Add(name, author);

            return author;
        }

        public CopyrightCollectingSociety CreateCopyrightCollectingSociety(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            CopyrightCollectingSociety ccs = null;

            if (_copyrightCollectingSocietyCache.TryGetValue(name, out ccs))
                return ccs;

            ccs = new CopyrightCollectingSociety(name);
            _data[typeof(CopyrightCollectingSociety)].Add(ccs);
            _copyrightCollectingSocietyCache.Add(name, ccs);

            return ccs;

        }

        public LiveMusicEvent CreateLiveMusicEvent(DateTimeValueWrapper datumVon, DateTimeValueWrapper datumBis, string postalcodeCity, string vARaum, string veranstalter, int row, Log log)
        {
            // The venue is resolved first, and the method returns null when CreateVenue has
            // rejected and logged the row. The organiser may be null when veranstalter is blank.
            var venue = CreateVenue(postalcodeCity, vARaum,row, log);

            if (venue == null)
                return null;

            var organiser = CreateOrganiser(veranstalter);

            // Venue name plus the raw start value, e.g. vARaum "Hall" and OriginalValue "V" give
            // "Hall, V".
            var liveMusicEventName = vARaum + ", " + datumVon.OriginalValue;
            LiveMusicEvent liveMusicEvent = null;

            // The key joins start value, postal-code-and-city text, venue and organiser with no
            // separator. The same venue and start with a different organiser is therefore a
            // different event, while both events share one venue object.
            if (_liveMusicEventCache.TryGetValue(datumVon.OriginalValue + postalcodeCity + vARaum + veranstalter, out liveMusicEvent))
                return liveMusicEvent;

            liveMusicEvent = new LiveMusicEvent(liveMusicEventName);
            liveMusicEvent.Begin = datumVon;
            liveMusicEvent.End = datumBis;
            liveMusicEvent.Venue = venue;
            liveMusicEvent.Organiser = organiser;
            _data[typeof(LiveMusicEvent)].Add(liveMusicEvent);
            _liveMusicEventCache.Add(datumVon.OriginalValue + postalcodeCity + vARaum + veranstalter, liveMusicEvent);

            return liveMusicEvent;
        }

        internal Venue CreateVenue(string postalcodeCity, string vARaum, int row, Log log)
        {
            if (string.IsNullOrWhiteSpace(postalcodeCity) || string.IsNullOrWhiteSpace(vARaum))
            {
                // Both checks run, so a row missing both fields logs two errors. The message shows
                // row + 1, so row 0 is reported as [1].
                if( string.IsNullOrWhiteSpace(postalcodeCity))
                    log.Add("Unable to import row [" + (row + 1) + "]. No city name was given.", EnumLogLevel.ERROR, LogMsgType.InputData);
                if( string.IsNullOrWhiteSpace(vARaum))
                    log.Add("Unable to import row [" + (row + 1) + "]. No venue name was given.", EnumLogLevel.ERROR, LogMsgType.InputData);
                return null;
            }

            Venue venue = null;

            // Keyed by venue name followed by the postal-code-and-city text, so the same venue
            // name in two cities gives two venues.
            if (_venueCache.TryGetValue(vARaum + postalcodeCity, out venue))
                return venue;

            venue = new Venue(vARaum);
            // The address is parsed only for a new venue; a cached venue keeps the address from
            // the first row that created it.
            venue.Address = CreateAddress(postalcodeCity);
            _data[typeof(Venue)].Add(venue);
            _venueCache.Add(vARaum + postalcodeCity, venue);

            return venue;
        }

        internal Organiser CreateOrganiser(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            Organiser organiser = null;

            if (_organiserCache.TryGetValue(name, out organiser))
                return organiser;

            organiser = new Organiser(name);
            _data[typeof(Organiser)].Add(organiser);
            _organiserCache.Add(name, organiser);

            return organiser;
        }

        public LivePerformance CreateLivePerformance(Artist artist, LiveMusicEvent liveMusicEvent, string startTime)
        {
            // liveMusicEvent is dereferenced without a check, so it must not be null; artist may
            // be null. Example: NameDisplay "A" on an event "Hall, V" gives "A @Hall, V", and a
            // null artist gives "[unknown] @Hall, V".
            var name = (artist?.NameDisplay ?? "[unknown]") + " @" + liveMusicEvent.NameDisplay;

            LivePerformance livePerformance = null;
            if( artist != null )
            {
                // An existing performance is reused only if it belongs to both this event and this
                // artist and has the same start time. One artist can thus have several
                // performances at one event at different times.
                foreach (var t in liveMusicEvent.Performances)
                {
                    if( artist.Performances.Contains(t) )
                    {
                        if( t.StartTime.Equals( startTime ) )
                        {
                            return t;
                        }
                    }
                }
                livePerformance = new LivePerformance(name);
                liveMusicEvent.Performances.Add(livePerformance);
                artist.Performances.Add(livePerformance);
            }
            else
            {
                // Without an artist, matches are found by the "[unknown]" prefix of Display plus
                // start time, and a new performance is linked only to the event.
                foreach (var t in liveMusicEvent.Performances)
                {
                    if (t.Display.StartsWith("[unknown]"))
                    {
                        if (t.StartTime.Equals(startTime))
                        {
                            return t;
                        }
                    }
                }
                livePerformance = new LivePerformance(name);
                liveMusicEvent.Performances.Add(livePerformance);
            }
            // Only new performances get StartTime here; a returned match already has an equal
            // start time.
            livePerformance.StartTime = startTime;
            return livePerformance;
        }

        internal Address CreateAddress(string postalcodeCity)
        {
            // With two or more tokens, the first space-separated token is the postal code and the
            // rest is the city, e.g. "12345 Some Town" gives "12345" and "Some Town". A single
            // token such as "Town" becomes the city with an empty postal code. CreateVenue only
            // calls this after checking the text is not blank.
            var tokens = postalcodeCity.Split(" ".ToCharArray());

            var city = string.Empty;
            var postalcode = string.Empty;
            if (tokens.Length == 1)
            {
                city = tokens[0];
            }
            else
            {
                postalcode = tokens[0];
                city = postalcodeCity.Substring(postalcode.Length + 1);
            }

            // The full input string is kept as the address name alongside the parsed parts.
            var address = new Address(postalcodeCity);
            address.City = city;
            address.Postalcode = postalcode;

            return address;
        }

        public Work CreateWork(string werkTitel, long werknummer, int werkfassung, Artist artist, string nameKomponist, string nameBearbeiter, CopyrightCollectingSociety gema)
        {
            if (string.IsNullOrWhiteSpace(werkTitel))
                return null;

            // Works are deduplicated by number and version, not by title. For example, werknummer
            // 1234567 and werkfassung 2 give "1234567-002", because the version is zero-padded to
            // three digits.
            var workname = werknummer.ToString() + "-" + werkfassung.ToString("000");

            Work work = null;

            // A cache hit returns the existing work unchanged, so a later call with another title,
            // artist or author names adds nothing to it.
            if (_workCache.TryGetValue(workname, out work))
                return work;

            // Authors are created or reused only for a new work; CreateAuthor returns null for a
            // blank name.
            Author authorKomponist = CreateAuthor(nameKomponist);
            Author authorBearbeiter = CreateAuthor(nameBearbeiter);
            work = new Work(werkTitel);
            _data[typeof(Work)].Add(work);
            _workCache.Add(workname, work);

            // Each new work gets exactly one society registration, tied to the gema argument and
            // carrying the cache key as its society work number.
            WorkRegisteredWithSociety wrws = new WorkRegisteredWithSociety(werkTitel + " @GEMA");
            wrws.CopyrightCollectingSociety = gema;
            wrws.SocietyWorkNumber = workname;
            work.WorkRegisteredWithSocieties.Add(wrws);

            // Add Copyright
            AuthorWorkRightShare awrs_Komponist = new AuthorWorkRightShare(nameKomponist + " is composer of " + werkTitel);
            awrs_Komponist.Author = authorKomponist;
            awrs_Komponist.AuthorRole = EnumAuthorRole.Composer;
            work.AuthorWorkRightShares.Add(awrs_Komponist);

            // The composer is recorded twice: as a right share on the work and as an ownership
            // share on the registration, both with the same role and text.
            OwnershipShareAuthor osa_Komponist = new OwnershipShareAuthor(nameKomponist + " is composer of " + werkTitel);
            osa_Komponist.Author = authorKomponist;
            osa_Komponist.AuthorRole = EnumAuthorRole.Composer;
            wrws.OwnershipShares.Add(osa_Komponist);

            // The arranger gets the same pair of shares, but only when CreateAuthor returned an
            // author, i.e. nameBearbeiter was not blank.
            if (authorBearbeiter != null)
            {
                AuthorWorkRightShare awrs_Bearbeiter = new AuthorWorkRightShare(nameBearbeiter + " is arranger of " + werkTitel);
                awrs_Bearbeiter.Author = authorBearbeiter;
                awrs_Bearbeiter.AuthorRole = EnumAuthorRole.Arranger;
                work.AuthorWorkRightShares.Add(awrs_Bearbeiter);

                OwnershipShareAuthor osa_Bearbeiter = new OwnershipShareAuthor(nameBearbeiter + " is arranger of " + werkTitel);
                osa_Bearbeiter.Author = authorBearbeiter;
                osa_Bearbeiter.AuthorRole = EnumAuthorRole.Arranger;
                wrws.OwnershipShares.Add(osa_Bearbeiter);
            }


            // The performing artist is linked only when the work is first created.
            if (artist != null)
                work.PerformingArtists.Add(artist);

            return work;
        }

        /// <summary>
        /// Follows the same cache-then-create pattern as the other single-name creators, using the
        /// publisher cache and set.
        /// </summary>
        internal Publisher CreatePublisher(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            Publisher publisher = null;

            if (_publisherCache.TryGetValue(name, out publisher))
                return publisher;

            publisher = new Publisher(name);
            _data[typeof(Publisher)].Add(publisher);
            _publisherCache.Add(name, publisher);

            return publisher;
        }
    }
}
