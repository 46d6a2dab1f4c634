/*
 * Holds the outcome of checking one reported performance against the GEMA data: the reported
 * event, performance and artist, the GEMA-side counterpart once one is chosen, candidate hits and
 * user flags. A SetlistComparer built from both setlists supplies the work counts. The status,
 * result and display properties are computed from these values on each read. UpdateResultItem
 * swaps the chosen counterpart and then calls Invalidate, which rebuilds the comparer and raises
 * PropertyChanged for the dependent properties so bound views refresh.
 */
using System;
using BelnoLin.Classes;
using System.ComponentModel;
using System.Collections.Generic;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin.Extensions;
using System.Linq;

namespace CheckGemaStatementsLib.Models
{
    public class CheckGemaNaResultItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public LiveMusicEvent ReportedEvent { get; }
        public LivePerformance ReportedPerformance { get; }
        public Artist ReportedArtist { get; }
        public LiveMusicEvent GemaEvent { get; private set; }
        public LivePerformance GemaPerformance { get; private set; }
        public Artist GemaArtist { get; private set; }

        public SetlistComparer SetlistCompared { get; private set; }
        public List<PossibleHit> PossibleHits { get; private set; }
        public CheckerSourceData CheckerSourceData { get; }

        private bool _exclude;
        /// <summary>
        /// Setting Exclude notifies both status properties, since neither stores its own value and
        /// both depend on this flag.
        /// </summary>
        public bool Exclude
        {
            get { return _exclude; }
            set
            {
                _exclude = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MatchStatusText)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ReportedLivePerformanceStatus)));
            }
        }
        public bool NoFittingMatch { get; set; }

        public bool ComplaintCreated { get; set; }
        /// <summary>
        /// indicates: this event is not of intereset as is not happened in the specified country (for instance Czech Republic)
        /// </summary>
        public bool EventInWrongCountry { get; private set; }

        /// <summary>
        /// Rules are tried in priority order and the first hit wins: already cleared, a comment
        /// listed in DontReportStringsInComments, Exclude, complaint created, no fitting match,
        /// then candidates waiting for a choice. Only after those checks does a missing GEMA event
        /// or an unaccounted work make the item ready to complain, and only when the event is not
        /// in the wrong country. Example: no GEMA event, no possible hits and the right country
        /// give ReadyToComplain.
        /// </summary>
        public ReportedLivePerformanceStatus ReportedLivePerformanceStatus
        {
            get
            {
                if (ReportedPerformance.ClearedBySociety ?? false)
                    return ReportedLivePerformanceStatus.AlreadyCleared;

                foreach (var comment in ReportedPerformance.Comments)
                {
                    // A comment must equal a listed string as a whole, ignoring case; a listed
                    // string inside a longer comment does not match.
                    if (CheckerSourceData.DontReportStringsInComments.Contains(comment, StringComparer.InvariantCultureIgnoreCase))
                        return ReportedLivePerformanceStatus.DontReport;
                }

                if (Exclude)
                    return ReportedLivePerformanceStatus.DontReport;

                if (ComplaintCreated)
                    return ReportedLivePerformanceStatus.ComplainCreated;

                if (NoFittingMatch)
                    return ReportedLivePerformanceStatus.NoFittingMatch;

                if (GemaEvent == null && PossibleHits.Count > 0)
                    return ReportedLivePerformanceStatus.MatchRequired;

                if (!EventInWrongCountry && (GemaEvent == null || (GemaEvent != null && SetlistCompared.NotAccountedWorksCount > 0)))
                    return ReportedLivePerformanceStatus.ReadyToComplain;

                return ReportedLivePerformanceStatus.Ok;
            }

        }

        /// <summary>
        /// Wrong-country events always report Ok, before a missing event or missing works are
        /// considered.
        /// </summary>
        public CheckerResult CheckerResult
        {
            get
            {
                if (EventInWrongCountry)
                    return CheckerResult.Ok;

                if (GemaEvent == null)
                    return CheckerResult.EventMissing;

                if (SetlistCompared.NotAccountedWorksCount > 0)
                    return CheckerResult.WorksMissing;

                return CheckerResult.Ok;
            }
        }


        public string ReportedVenueDisplay
        {
            get
            {
                if (ReportedEvent.Venue == null)
                    return "unknown";

                // Joins the venue display, then postal code and city, then country, separated by "
                // | ".
                return ReportedEvent.Venue.Display + " | " + ReportedEvent.Venue.Address.Postalcode + " " + ReportedEvent.Venue.Address.City + " | " + ReportedEvent.Venue.Address.Country;

            }
        }

        public string MatchStatusText
        {
            get
            {
                return ReportedLivePerformanceStatus.Description();
            }
        }



        public string WorksCountDisplay
        {
            get
            {
                // Example: MatchCount 3, AdministeredWorksCount 5 and AccountedButNotReportedCount
                // 2 give "3/5 (+2)"; when the third count is zero the suffix is left off.
                return SetlistCompared.MatchCount.ToString() + "/" + SetlistCompared.AdministeredWorksCount + (SetlistCompared.AccountedButNotReportedCount > 0 ? " (+" + SetlistCompared.AccountedButNotReportedCount + ")" : "");
            }
        }

        /// <summary>
        /// The performance must belong to the given event, otherwise an ArgumentException is
        /// thrown. The GEMA side starts empty, so the first SetlistComparer receives null for the
        /// GEMA works.
        /// </summary>
        public CheckGemaNaResultItem(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist artistInReported, CheckerSourceData checkerSourceData, bool eventInWrongCountry)
        {
            if (reportedEvent == null)
                throw new ArgumentNullException(nameof(reportedEvent));

            if (reportedPerformance == null)
                throw new ArgumentNullException(nameof(reportedPerformance));

            if (!reportedEvent.Performances.Contains(reportedPerformance))
                throw new ArgumentException("[LivePerformance (reported): " + reportedPerformance.Display + "] not part of [LiveMusicEvent (reported): " + reportedEvent.Display + "].");

            ReportedEvent = reportedEvent;
            ReportedPerformance = reportedPerformance;
            GemaEvent = null;
            GemaPerformance = null;
            ReportedArtist = artistInReported;
            GemaArtist = null;
            CheckerSourceData = checkerSourceData;
            EventInWrongCountry = eventInWrongCountry;
            PossibleHits = new List<PossibleHit>();
            NoFittingMatch = false;
            ComplaintCreated = false;
            Exclude = false;


            // Built last so that it sees the final field values.
            SetlistCompared = new SetlistComparer(ReportedPerformance.Setlist.Works, GemaPerformance?.Setlist.Works, checkerSourceData);

        }

        /// <summary>
        /// Passing null clears the GEMA-side counterpart and leaves NoFittingMatch as it was. A
        /// non-null hit copies its event, performance and artist and clears NoFittingMatch.
        /// </summary>
        public void UpdateResultItem(PossibleHit selectedItem)
        {
            if (selectedItem == null)
            {
                GemaEvent = null;
                GemaPerformance = null;
                GemaArtist = null;
            }

            else
            {
                GemaEvent = selectedItem.GemaEvent;
                GemaPerformance = selectedItem.GemaPerformance;
                GemaArtist = selectedItem.GemaArtist;
                NoFittingMatch = false;
            }

            Invalidate();

        }

        /// <summary>
        /// Must run after any change to the chosen counterpart, so that the counts reflect the
        /// current GemaPerformance.
        /// </summary>
        public void Invalidate()
        {
            SetlistCompared = new SetlistComparer(ReportedPerformance.Setlist.Works, GemaPerformance?.Setlist.Works, CheckerSourceData);

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MatchStatusText)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(WorksCountDisplay)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ReportedLivePerformanceStatus)));

        }
    }
}
