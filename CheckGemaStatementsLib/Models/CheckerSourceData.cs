/*
 * Bundles everything one check run needs: GEMA and reported events and artists, country and date
 * limits, concert mappings, exclusions and merges, the check mode with its administered names, and
 * strings that suppress reporting. The constructor stores these values and then derives three sets
 * in a fixed order: all reported performances, then all GEMA performances, and finally the
 * reported works that match any GEMA work, which reads both performance sets.
 * CompareHelper.IsAdministeredWork uses that last set as a shortcut before applying the check
 * mode.
 */
using System;
using System.Collections.Generic;
using CheckGemaStatementsLib.Models.Enums;
using BelnoLin.Classes;
using CheckGemaStatementsLib;

namespace CheckGemaStatementsLib.Models
{
    public class CheckerSourceData
    {
        public IEnumerable<Artist> ArtistsInReported { get; }
        public IEnumerable<Artist> ArtistsInGema { get; }
        public IEnumerable<LiveMusicEvent> ReportedEvents { get; }
        public IEnumerable<LiveMusicEvent> GemaEvents { get; }
        public HashSet<string> Countries2Check { get; private set; }
        public DateTime MaxCheckDate { get; private set; }

        public IDictionary<ConcertMappingKey, ConcertMappingKey> ConcertMappings { get; private set; }

        public HashSet<ConcertMappingKey> ExcludedConcerts { get; private set; }

        public CheckMode CheckMode { get; private set; }
        public HashSet<string> AdministeredNames { get; private set; }
        public HashSet<ConcertMergeItem> GemaConcertMerges { get; private set; }
        public HashSet<string> DontReportStringsInComments { get; private set; }
        public HashSet<LivePerformance> ReportedPerformances { get; private set; }
        public HashSet<LivePerformance> GemaPerformances { get; private set; }
        /// <summary>
        /// Filled only by the constructor, through CreateAdministeredReportedWorksFoundInGemaNA.
        /// </summary>
        public HashSet<Work> AdministeredReportedWorksFoundInGemaNA { get; private set; }

        public CheckerSourceData(IEnumerable<LiveMusicEvent> gemaEvents, IEnumerable<LiveMusicEvent> reportedEvents, IEnumerable<Artist> artistsInGema, IEnumerable<Artist> artistsInReported, HashSet<string> countries2Check, DateTime maxCheckDate, IDictionary<ConcertMappingKey, ConcertMappingKey> concertMappings, HashSet<ConcertMappingKey> excludedConcerts, CheckMode checkMode, HashSet<string> administeredNames, HashSet<ConcertMergeItem> gemaConcertMerges, HashSet<string> dontReportStringsInComments)
        {
            this.GemaEvents = gemaEvents;
            this.ReportedEvents = reportedEvents;
            this.ArtistsInGema = artistsInGema;
            this.ArtistsInReported = artistsInReported;
            this.Countries2Check = countries2Check;
            this.MaxCheckDate = maxCheckDate;
            this.ConcertMappings = concertMappings;
            this.ExcludedConcerts = excludedConcerts;
            this.CheckMode = checkMode;
            this.AdministeredNames = administeredNames;
            this.GemaConcertMerges = gemaConcertMerges;
            this.DontReportStringsInComments = dontReportStringsInComments;

            // The works step reads ReportedPerformances and GemaPerformances, so both must be
            // built before it runs.
            CreateReportedPerformances();
            CreateGemaPerformances();
            CreateAdministeredReportedWorksFoundInGemaNA();
        }

        /// <summary>
        /// Flattens the performances of all reported events; a performance listed under several
        /// events is kept once, according to the HashSet's equality.
        /// </summary>
        private void CreateReportedPerformances()
        {
            ReportedPerformances = new HashSet<LivePerformance>();

            foreach (var reportedEvent in this.ReportedEvents)
            {
                foreach (var reportedPerformance in reportedEvent.Performances)
                    ReportedPerformances.Add(reportedPerformance);
            }
        }

        private void CreateGemaPerformances()
        {
            GemaPerformances = new HashSet<LivePerformance>();

            foreach (var gemaEvent in this.GemaEvents)
            {
                foreach (var gemaPerformance in gemaEvent.Performances)
                    GemaPerformances.Add(gemaPerformance);
            }
        }

        /// <summary>
        /// Compares every distinct GEMA work with every distinct reported work, so the cost grows
        /// with the product of both counts. The GEMA work is passed first to WorksEqual and version
        /// numbers are not ignored. Only the reported work of each matching pair is stored.
        /// </summary>
        private void CreateAdministeredReportedWorksFoundInGemaNA()
        {
            AdministeredReportedWorksFoundInGemaNA = new HashSet<Work>();

            HashSet<Work> gemaWorks = new HashSet<Work>();
            HashSet<Work> reportedWorks = new HashSet<Work>();

            foreach (var gp in GemaPerformances)
            {
                foreach (var w in gp.Setlist.Works)
                    gemaWorks.Add(w);
            }

            foreach (var rp in ReportedPerformances)
            {
                foreach (var w in rp.Setlist.Works)
                    reportedWorks.Add(w);
            }

            foreach (var gw in gemaWorks)
            {
                foreach (var rw in reportedWorks)
                {
                    if (CompareHelper.WorksEqual(gw, rw, false))
                        AdministeredReportedWorksFoundInGemaNA.Add(rw);
                }

            }
        }


    }
}
