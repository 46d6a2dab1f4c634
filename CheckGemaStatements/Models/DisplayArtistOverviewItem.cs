/*
 * Wraps one artist and that artist's set of check results as a bindable overview row, and derives
 * from those results a complaint status, a summary text and the last-complaint details. The
 * constructor stores the inputs and runs Update(true). Update can be run again after the results
 * change; each run recomputes every derived property and raises PropertyChanged for all of them.
 * DoComplain is the only property with a public setter, and that setter notifies only when the
 * value actually changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CheckGemaStatements.Models.Enums;
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin.Extensions;
using BelnoLin.Classes;


namespace CheckGemaStatements.Models
{
    public class DisplayArtistOverviewItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for DoComplain; it starts false and is otherwise changed only through the
        /// property.
        /// </summary>
        private bool _doComplain;

        public DisplayArtistOverviewItem(Artist artist, HashSet<CheckGemaNaResultItem> checkItems)
        {
            Artist = artist;
            CheckItems = checkItems;
            _doComplain = false;
            
            // Passing isInit as true keeps DoComplain false on creation, even when the artist is
            // already ready to complain.
            Update(true);
        }


        public bool DoComplain
        {
            get { return _doComplain; }
            set
            {
                if (_doComplain == value) return;
                _doComplain = value;
                OnPropertyChanged("DoComplain");
            }
        }
        public Artist Artist { get; private set; }
        public ArtistComplainStatus ComplainStatus { get; private set; }
        public HashSet<CheckGemaNaResultItem> CheckItems { get; private set; }
        public string StatusText { get; private set; }
        public DateTime LastComplaint { get; private set; }
        /// <summary>
        /// Shows "[none]" when LastComplaint holds DateTime.MinValue, which stands for no earlier
        /// complaint.
        /// </summary>
        public string LastComplaintString
        {
            get
            {
                if (LastComplaint != DateTime.MinValue) return LastComplaint.ToString();
                else return "[none]";
            }
        }
        public string LastComplaintWorksCount { get; private set; }
        public bool HasPossibleMatches { get; private set; }





        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        internal void Update(bool isInit)
        {
            bool notComplete = false;
            bool complained = false;
            bool matchRequired = false;

            int possibleHitsCount = 0;
            int concertsCount = 0;
            int worksCount = 0;
            int incompleteSetlistCount = 0;

            StatusText = string.Empty;
            foreach (var item in CheckItems)
            {
                // The negated test is true for MatchRequired or NoFittingMatch, and the OR adds
                // ReadyToComplain. Any item with one of these three statuses marks the artist as
                // not complete.
                if (!(item.ReportedLivePerformanceStatus != ReportedLivePerformanceStatus.MatchRequired
                    && item.ReportedLivePerformanceStatus != ReportedLivePerformanceStatus.NoFittingMatch)
                    || item.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.ReadyToComplain) notComplete = true;

                if(item.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.ComplainCreated)complained = true;

                if (item.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.MatchRequired) matchRequired = true;
                
                
                // Only missing events that are not excluded are counted. An event with no possible
                // hits, or one flagged NoFittingMatch, counts as a plain missing concert; any
                // other counts as having possible matches. In both cases its whole setlist is
                // added to the works total.
                if (item.CheckerResult == CheckerResult.EventMissing)
                {
                    if (!item.Exclude)
                    {
                        if (item.PossibleHits.Count == 0 || item.NoFittingMatch) concertsCount++;
                        else possibleHitsCount++;
                        worksCount += item.ReportedPerformance.Setlist.Works.Count;
                        notComplete = true;
                    }
                }
                else if (item.CheckerResult == CheckerResult.WorksMissing)
                {
                    // A partially accounted concert adds only its unaccounted works. Unlike a
                    // missing event, it does not set notComplete by itself.
                    worksCount += item.SetlistCompared.NotAccountedWorksCount;
                    incompleteSetlistCount++;
                }
            }


            // With no open items, the status is ComplainCreated if any item had a complaint,
            // otherwise NotNecessary. With open items, the status is ConcertMatchRequired if any
            // item needs a match, otherwise Ready2Complain.
            if (!notComplete)
            {
                if (complained)
                {
                    ComplainStatus = ArtistComplainStatus.ComplainCreated;
                    StatusText = "Complain created!";
                }
                else
                {
                    ComplainStatus = ArtistComplainStatus.NotNecessary;
                    StatusText = "Everything OK!";
                }
            }
            else
            {
                if (matchRequired) ComplainStatus = ArtistComplainStatus.ConcertMatchRequired;
                else ComplainStatus = ArtistComplainStatus.Ready2Complain;


                // Example: 1 concert with possible matches, 2 without and 15 works build "1
                // Concerts missing with possible matches, 2 Concerts missing, 15 Works missing, ",
                // which is then passed through Shorten(2).
                if (possibleHitsCount != 0) StatusText +=possibleHitsCount.ToString() + " Concerts missing with possible matches, ";
                if (concertsCount != 0) StatusText += concertsCount.ToString() + " Concerts missing, ";
                if (incompleteSetlistCount != 0) StatusText += incompleteSetlistCount.ToString() + " Concerts only partially accounted, ";
                if (worksCount != 0) StatusText += worksCount.ToString() + " Works missing, ";

                StatusText = StatusText.Shorten(2);
            }

            if (possibleHitsCount > 0) HasPossibleMatches = true;
            else HasPossibleMatches = false;


            // On every Update, the last complaint timestamp and works count are read from
            // Controller.Instance, not from CheckItems.
            LastComplaint = Controller.Instance.GetLastComplaintCreationTimestamp(Artist);
            LastComplaintWorksCount = Controller.Instance.GetLastComplaintWorksCount(Artist);


            // Only a refresh after initialisation pre-selects the artist for a complaint.
            if (ComplainStatus == ArtistComplainStatus.Ready2Complain && !isInit)
                DoComplain = true;
            else
                DoComplain = false;


            // DoComplain is raised again here even though its setter notifies on change, so bound
            // views refresh it even when the value stayed the same.
            OnPropertyChanged("StatusText");
            OnPropertyChanged("ComplainStatus");
            OnPropertyChanged("DoComplain");
            OnPropertyChanged("HasPossibleMatches");
            OnPropertyChanged("LastComplaint");
            OnPropertyChanged("LastComplaintString");
            OnPropertyChanged("LastComplaintWorksCount");
        }
    }
}
