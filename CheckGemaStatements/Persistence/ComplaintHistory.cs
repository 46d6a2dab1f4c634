/*
 * Keeps, per artist, a history of created complaint files, read from a semicolon-separated CSV
 * file when constructed and extended by Write. The lookups match rows by the artist's display name
 * and use the row with the latest creation timestamp. Write appends its new rows both to the file
 * and to the in-memory list, so later lookups see them without reading the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CheckGemaStatements.Models;
using CheckGemaStatementsLib.Models;
using GalsaLin.CSV;
using GalsaLin.Logging;
using BelnoLin.Classes;

namespace CheckGemaStatements.Persistence
{
    public class ComplaintHistory
    {
        /// <summary>
        /// Never null after the constructor: a missing file or a null parse result leaves an empty
        /// list.
        /// </summary>
        List<ComplaintHistoryItem> _items;


        /// <summary>
        /// Initializes a new instance of the <see cref="ComplaintHistory"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public ComplaintHistory(string filename, Log log)
        {
            // The file is only parsed when it exists; the parser gets ';' as separator and the
            // system default encoding, and reports problems into log.
            if (File.Exists(filename)) _items = CsvParser.Parse<ComplaintHistoryItem>(filename, new[] { ';' }, true, Encoding.Default, false, log);
            if (_items == null) _items = new List<ComplaintHistoryItem>();
        }


        public DateTime GetLastComplaintCreationTimestamp(Artist artist)
        {
            var item = GetLastComplaint(artist);
            // DateTime.MinValue stands for "no complaint yet" and sorts before any real timestamp.
            return item == null ? DateTime.MinValue : item.ComplaintCreationTimestamp;
        }

        public string GetLastComplaintFilename(Artist artist)
        {
            // Null when the artist has no complaint in the history.
            return GetLastComplaint(artist)?.FilePath;
        }

        public string GetLastComplaintWorksCount(Artist artist)
        {
            return GetLastComplaint(artist)?.NumberOfComplainedWorks.ToString();
        }


        /// <summary>
        /// Appends one row per artist with submitted results to the history file
        /// </summary>
        public void Write(string filename, HashSet<Artist> artists, List<CheckGemaNaResultItem> submittedItems, string fileNameOfComplaintFile, Log log)
        {
            // One timestamp for all rows of this call, so every artist of one complaint file gets
            // the same creation time.
            var timestamp = DateTime.Now;
            var newItems = new List<ComplaintHistoryItem>();
            foreach (var artist in artists)
            {
                // Artists without submitted items get no row.
                var items = submittedItems.Where(x => x.ReportedArtist == artist).ToList();
                if (items.Count == 0) continue;
                newItems.Add(new ComplaintHistoryItem
                {
                    ArtistName = artist.NameDisplay,
                    ComplaintCreationTimestamp = timestamp,
                    NumberOfComplainedWorks = items.Sum(x => x.SetlistCompared.NotAccountedWorksCount),
                    FilePath = fileNameOfComplaintFile
                });
            }

            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            CsvParser.Append(newItems, filename, ";", true, Encoding.Default, log);
            // Keeps memory in step with the file just appended to.
            _items.AddRange(newItems);
        }


        private ComplaintHistoryItem GetLastComplaint(Artist artist)
        {
            // Matching by display name lets two artists with the same name share one history.
            // OrderBy is stable, so LastOrDefault takes the latest timestamp and, among equal
            // timestamps, the row read or added last.
            return _items.Where(x => x.ArtistName == artist.NameDisplay).OrderBy(x => x.ComplaintCreationTimestamp).LastOrDefault();
        }
    }
}
