/*
 * Keeps a persisted dictionary that links a reported concert to its counterpart from the other
 * source. Each side is a ConcertMappingKey built from event, performance and artist. The
 * constructor loads the dictionary from a file, or starts with an empty one when the file is
 * missing. Callers then add, replace, remove and query mappings in memory, and write them back
 * with SaveConcertMappings. Every method builds its keys with ConcertMappingKey.Create, so a
 * lookup succeeds only when Create yields a key equal to the stored one.
 */
using System.IO;
using CheckGemaStatementsLib.Models;
using GalsaLin.Persistence;
using BelnoLin.Classes;

namespace CheckGemaStatements.Persistence
{
    public class ConcertMapping
    {
        /// <summary>
        /// Maps each reported key to its gema-side key; the whole dictionary is replaced on each
        /// load.
        /// </summary>
        SerializableDictionary<ConcertMappingKey, ConcertMappingKey> _items;


        /// <summary>
        /// Initializes a new instance of the <see cref="ConcertMapping"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public ConcertMapping(string filename, bool firstStart, GalsaLin.Logging.Log log)
        {
            LoadConcertMappings(filename, firstStart, log);
        }


        public void LoadConcertMappings(string filename, bool firstStart, GalsaLin.Logging.Log log)
        {
            if (!File.Exists(filename))
            {
                _items = new SerializableDictionary<ConcertMappingKey, ConcertMappingKey>();
                // The warning is logged only when the first-start marker is absent, because a
                // missing file is expected on the first run.
                if (!firstStart) log.Add($"The file for the previously done concertmappings [{filename}] was not found. If this is the first time you run this program, this is no problem. If not, the file was removed.", GalsaLin.Logging.EnumLogLevel.Warning, LogMessageType.ProgramStart);
            }
            else _items = GalsaLin.Persistence.Serialization.DeserializeObject<SerializableDictionary<ConcertMappingKey, ConcertMappingKey>>(filename, log);
        }

        public void SaveConcertMappings(string filename, GalsaLin.Logging.Log log)
        {
            Serialization.SerializeObject(_items, filename, log);
        }


        /// <summary>
        /// Exposes the live dictionary, so changes made through it are saved along with all other
        /// mappings.
        /// </summary>
        public GalsaLin.Persistence.SerializableDictionary<ConcertMappingKey, ConcertMappingKey> Items { get { return _items; } }



        public void AddMapping(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist, LiveMusicEvent gemaEvent, LivePerformance gemaPerformance, Artist gemaArtist)
        {
            var reportedKey = ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist);
            var gemaKey = ConcertMappingKey.Create(gemaEvent, gemaPerformance, gemaArtist);
            

            // Removing the old entry first makes AddMapping an upsert: remapping a concert
            // replaces its old target instead of adding a second entry for the same key.
            if (_items.ContainsKey(reportedKey)) _items.Remove(reportedKey);
            _items.Add(reportedKey, gemaKey);
        }


        public void RemoveMapping(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist)
        {
            var reportedKey = ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist);

            _items.Remove(reportedKey);
        }

        /// <summary>
        /// Looks up the gema-side key stored for the reported concert, using a key built the same
        /// way as in AddMapping.
        /// </summary>
        public ConcertMappingKey GetMapping(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist)
        {
            var reportedKey = ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist);

            ConcertMappingKey gemaKey = null;
            _items.TryGetValue(reportedKey, out gemaKey);

            return gemaKey;
        }

        public bool HasKey(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist)
        {
            return _items.ContainsKey(ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist));
        }
    }
}
