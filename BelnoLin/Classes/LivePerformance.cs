/*
 * Holds one performance within a LiveMusicEvent, with setlist, band leader, society clearing data,
 * and start and end times kept as strings. StartTimeAsTimeSpan parses StartTime on demand and
 * caches a successful parse. GetArtistOfPerformance finds the artist by scanning a supplied artist
 * collection, because the performance holds no link back to its artist.
 */
using System;
using System.Collections.Generic;
using DevFsSparql.RdfCreation;
using BelnoLin.Individuals;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/LivePerformance")]
    [IsDependentClass(typeof(LiveMusicEvent))]
    public class LivePerformance : ItemBase
    {
        public LivePerformance(string name) : base(name)
        {
            // Starting at notSet makes an unassigned importance explicit.
            ImportanceOfMusicalAct = EnumImportanceOfMusicalAct.notSet;
        }

        [RdfProperty("http://creativeartefact.org/ontology/ccsCategory")]
        public string SocietyCategory { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/playedSetlist")]
        public Setlist Setlist { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/bandLeader")]
        public ArtistPerson BandLeader { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/numberOfMusicians")]
        public int? NumberOfMusicians { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/importanceOfMusicalAct")]
        public EnumImportanceOfMusicalAct ImportanceOfMusicalAct { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/startTime")]
        public string StartTime { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/endTime")]
        public string EndTime { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/clearedBySociety")]
        public bool? ClearedBySociety { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/transactionKey")]
        public string TransactionKey { get; set; }


      /// <summary>
      /// Cache for the parsed start time; it stays null until a parse succeeds.
      /// </summary>
      private TimeSpan? _startTimeAsTimeSpan = null;

      public TimeSpan? StartTimeAsTimeSpan
      {
          get
          {
              // Only an untried or failed parse is attempted again. If StartTime fails to parse,
              // for example "8pm", each read tries again and returns null. A value like "20:15" is
              // stored once as 20 hours 15 minutes, and later changes to StartTime are not seen.
              if (!this._startTimeAsTimeSpan.HasValue)
              {
                  TimeSpan parsed;
                  if (TimeSpan.TryParse(StartTime, out parsed))
                      this._startTimeAsTimeSpan = parsed;
              }
              return this._startTimeAsTimeSpan;
          }
      }

      /// <summary>
      /// Returns the first artist whose Performances list contains this instance, matched through
      /// Contains and so by that list's equality. It returns null when no artist matches or the
      /// sequence is empty.
      /// </summary>
      public Artist GetArtistOfPerformance(IEnumerable<Artist> artists)
        {
            foreach (var artist in artists)
                if (artist.Performances.Contains(this))
                    return artist;

            return null;
        }


    }
}
