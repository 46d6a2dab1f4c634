/*
 * Keeps a persisted set of ConcertMergeItem entries. The set is loaded from a file at
 * construction, or started empty when the file is missing, and written back by
 * SaveGemaConcertMerges. Both Items and GetItems expose the live set, not a copy.
 */
using System.Collections.Generic;
using System.IO;
using CheckGemaStatementsLib.Models;
using GalsaLin.Persistence;
using BelnoLin.Classes;

namespace CheckGemaStatements.Persistence
{
    public class GemaConcertMerges
    {
        HashSet<ConcertMergeItem> _items;
        public HashSet<ConcertMergeItem> Items { get { return _items; } }

        public GemaConcertMerges(string filename, bool firstStart, GalsaLin.Logging.Log log)
        {
            LoadGemaConcertMerges(filename, firstStart, log);
        }



        public void LoadGemaConcertMerges(string filename, bool firstStart, GalsaLin.Logging.Log log)
        {

            if (!File.Exists(filename))
            {
                _items = new HashSet<ConcertMergeItem>();
                if (!firstStart) log.Add($"The file for the previously merges gema concerts [{filename}] was not found. If this is the first time you run this program, this is no problem. If not, the file was removed.", GalsaLin.Logging.EnumLogLevel.Warning, LogMessageType.ProgramStart);
            }
            else _items = Serialization.DeserializeObject<HashSet<ConcertMergeItem>>(filename, log);
        }

        public void SaveGemaConcertMerges(string filename, GalsaLin.Logging.Log log)
        {
            Serialization.SerializeObject(_items, filename, log);
        }



        public void AddGemaConcertMerge(ConcertMergeItem item)
        {
            // The set ignores an item that equals one already stored.
            _items.Add(item);
        }


        public void RemoveConcertMergeItem(ConcertMergeItem item)
        {
            _items.Remove(item);
        }


        /// <summary>
        /// Iterates the live set lazily, so adding or removing merges while a caller is still
        /// enumerating throws InvalidOperationException.
        /// </summary>
        public IEnumerable<ConcertMergeItem> GetItems()
        {
            foreach (var item in _items)
                yield return item;
        }
    }
}
