/*
 * Keeps a persisted set of reported concerts that are excluded, each identified by a
 * ConcertMappingKey built from event, performance and artist. Loading reads the set from a file,
 * or starts empty and logs a warning when the file is missing on a later run. The add, remove and
 * query methods change only the in-memory set until SaveExcludedConcerts writes it back. The
 * overloads that take event, performance and artist build the key and pass it to the key-based
 * versions.
 */
using System.Collections.Generic;
using System.IO;
using CheckGemaStatementsLib.Models;
using GalsaLin.Persistence;
using BelnoLin.Classes;



namespace CheckGemaStatements.Persistence
{
    public class ExcludedConcerts
    {
        HashSet<ConcertMappingKey> _items;


        /// <summary>
        /// Initializes a new instance of the <see cref="ExcludedConcerts"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public ExcludedConcerts(string filename, bool firstStart, GalsaLin.Logging.Log log)
        {
            LoadExcludedConcerts(filename, firstStart, log);
        }


        /// <summary>
        /// Returns the live set, not a copy.
        /// </summary>
        public HashSet<ConcertMappingKey> Items { get { return _items;} }




        public void LoadExcludedConcerts(string filename, bool firstStart, GalsaLin.Logging.Log log)
        {
            if (!File.Exists(filename))
            {
                _items = new HashSet<ConcertMappingKey>();
                // No warning on the first start, when no earlier exclusions can exist.
                if (!firstStart) log.Add($"The file for the previously excluded concerts [{filename}] was not found. If this is the first time you run this program, this is no problem. If not, the file was removed.", GalsaLin.Logging.EnumLogLevel.Warning, LogMessageType.ProgramStart);
            }
            else _items = Serialization.DeserializeObject<HashSet<ConcertMappingKey>>(filename, log);
        }

        public void SaveExcludedConcerts(string filename, GalsaLin.Logging.Log log)
        {
            Serialization.SerializeObject(_items, filename, log);
        }


        public void AddExcludedConcert(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist)
        {
            var concertMappingKey = ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist);
            AddExcludedConcert(concertMappingKey);
        }


        public void AddExcludedConcert(ConcertMappingKey concertMappingKey)
        {
            // HashSet.Add ignores a key that is already present, so excluding a concert twice
            // still leaves one entry.
            _items.Add(concertMappingKey);
        }


        public void RemoveExcludedConcert(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist)
        {
            var concertMappingKey = ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist);
            RemoveExcludedConcert(concertMappingKey);
        }



        public void RemoveExcludedConcert(ConcertMappingKey concertMappingKey)
        {
            // Removing a concert that was never excluded changes nothing.
            _items.Remove(concertMappingKey);
        }


        public bool IsExcludedConcert(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist)
        {
            var concertMappingKey = ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist);

            // True only when the newly built key equals a stored one.
            if (_items.Contains(concertMappingKey)) return true;
            else return false;
        }
    }
}
