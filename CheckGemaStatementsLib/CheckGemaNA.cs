/*
 * Compares each reported live music event against the Gema events in the CheckerSourceData and
 * produces one result item per performance of every eligible reported event. Do walks the reported
 * events and filters them through IsEventEligibleForCheck. For each reported performance it tests
 * every Gema performance with AreLiveMusicEventsSimilar, then with the stricter
 * AreLiveMusicEventsEqual, and sorts the hits into equal and other sets. A concert mapping, when
 * one exists, picks the final match; otherwise the equal hit with the highest confidence wins.
 * GetStatus and GetMissingAdministeredWorks match setlists by using up each Gema work once, so a
 * repeated work must be matched by a repeated work.
 */
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using BelnoLin;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CheckGemaStatementsLib
{
    public class CheckGemaNA
    {
        private CheckerSourceData _checkerSourceData;
        /// <summary>
        /// May be null; progress is reported only when a worker is supplied.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Used without a null check, so a log is required whenever an event is rejected with a
        /// warning.
        /// </summary>
        private Log _log;

        public CheckGemaNA(CheckerSourceData checkerSourceData, BackgroundWorker worker, Log log)
        {
            _checkerSourceData = checkerSourceData;
            _worker = worker;
            _log = log;
        }

        public List<CheckGemaNaResultItem> Do()
        {
            List<CheckGemaNaResultItem> result = new List<CheckGemaNaResultItem>();
            int i = 0;
            // An empty reported list never enters the loop, so the division by zero below cannot
            // happen.
            double maxN = Convert.ToDouble(_checkerSourceData.ReportedEvents.Count());
            foreach (LiveMusicEvent reportedEvent in _checkerSourceData.ReportedEvents)
            {
                // The pre-increment makes the first report 1/N rather than 0; with 4 events the
                // reports are 25, 50, 75 and 100.
                _worker?.ReportProgress(Convert.ToInt32((Convert.ToDouble(++i)/ maxN )* 100) , "Checking event: [" + reportedEvent.NameDisplay + "].");

                if (IsEventEligibleForCheck(reportedEvent))
                {
                    foreach (LivePerformance reportedPerformance in reportedEvent.Performances)
                    {                        
                        Artist reportedArtist = reportedPerformance.GetArtistOfPerformance(_checkerSourceData.ArtistsInReported);
                        // The wrong-country flag is computed here with an ordinal comparison,
                        // separately from the eligibility filter.
                        CheckGemaNaResultItem item = new CheckGemaNaResultItem(reportedEvent, reportedPerformance, reportedArtist, _checkerSourceData, WrongCountry(reportedEvent?.Venue?.Address?.Country));
                        // These are sets, so a hit equal to one already added, by PossibleHit's
                        // own equality, is stored once.
                        HashSet<PossibleHit> otherHits = new HashSet<PossibleHit>();
                        HashSet<PossibleHit> equalHits = new HashSet<PossibleHit>();
                        // Every Gema performance is compared with every reported performance, so
                        // the cost grows with the product of both counts.
                        foreach (LiveMusicEvent gemaEvent in _checkerSourceData.GemaEvents)
                        {
                            foreach (LivePerformance gemaPerformance in gemaEvent.Performances)
                            {
                                LiveMusicEventSimilarity similarity = AreLiveMusicEventsSimilar(reportedEvent, reportedPerformance, gemaEvent, gemaPerformance);
                                if (similarity != null)
                                {
                                    PossibleHit ph = new PossibleHit(gemaEvent, gemaPerformance, gemaPerformance.GetArtistOfPerformance(_checkerSourceData.ArtistsInGema), similarity);
                                    // Equality is tested only for hits that already passed the
                                    // similarity test, so equal hits are a subset of similar ones.
                                    if (AreLiveMusicEventsEqual(reportedEvent, gemaEvent, reportedPerformance, gemaPerformance))
                                    {
                                        equalHits.Add(ph);
                                    }
                                    else
                                    {
                                        otherHits.Add(ph);
                                    }
                                }
                            }
                        }

                        PossibleHit finalMatch = null;
                        // A mapping entry whose value is null records that the reported concert
                        // has no fitting Gema concert.
                        if (_checkerSourceData.ConcertMappings.TryGetValue(ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist), out ConcertMappingKey fittingKey))
                        {
                            if (fittingKey != null)
                            {
                                // Equal hits are searched before other hits; if the mapped key is
                                // in neither set, finalMatch stays null.
                                finalMatch = GetPossibleHitFromKey(fittingKey, equalHits);
                                if(finalMatch == null)
                                    finalMatch = GetPossibleHitFromKey(fittingKey, otherHits);
                            }
                            else
                            {
                                item.NoFittingMatch = true;
                            }

                        }
                        else
                        {
                            // Starting at 0 admits only hits with positive confidence; on ties the
                            // first hit enumerated is kept. Example: confidences 0, 3, 3 select
                            // the first 3.
                            int max = 0;
                            foreach (PossibleHit ph in equalHits)
                            {
                                if (max < ph.Similarity.MatchingConfidence
                                    && (finalMatch == null || finalMatch.Similarity.MatchingConfidence < ph.Similarity.MatchingConfidence))
                                {
                                    finalMatch = ph;
                                }
                            }
                        }
                        // Adding the final match first puts it at the head of PossibleHits.
                        if (finalMatch != null)
                        {
                            item.PossibleHits.Add(finalMatch);
                            item.UpdateResultItem(finalMatch);
                        }
                        // The remaining hits follow, equal before other, with the final match
                        // skipped so it is not listed twice.
                        foreach (PossibleHit ph in equalHits)
                            if (ph != finalMatch)
                                item.PossibleHits.Add(ph);

                        foreach (PossibleHit ph in otherHits)
                            if (ph != finalMatch)
                                item.PossibleHits.Add(ph);

                        // An excluded concert is still added to the result, only flagged.
                        if (_checkerSourceData.ExcludedConcerts.Contains(ConcertMappingKey.Create(reportedEvent, reportedPerformance, reportedArtist)))
                            item.Exclude = true;
                            
                        result.Add(item);
                    }
                }
                
            }
            return result;
        }

        /// <summary>
        /// Events outside the checked countries are skipped silently; every later rejection logs a
        /// warning of type IgnoreConcert. The date checks run before the date comparison because
        /// that comparison reads Begin.Value. A non-blank postal code also guarantees that the
        /// address exists for the matching methods.
        /// </summary>
        private bool IsEventEligibleForCheck(LiveMusicEvent reportedEvent)
        {
            if (!_checkerSourceData.Countries2Check.Contains(reportedEvent?.Venue?.Address?.Country, StringComparer.InvariantCultureIgnoreCase))
                return false;

            else if (reportedEvent.Begin == null || String.IsNullOrWhiteSpace(reportedEvent.Begin.OriginalValue))
            {
                _log.Add("The eventdate of the reported [LiveMusicEvent: " + reportedEvent.Display + "] is empty. We are unable to identify a LiveMusicEvent without the date.", EnumLogLevel.Warning, LogMsgType.IgnoreConcert);
                return false;
            }
            else if (!reportedEvent.Begin.Valid)
            {
                _log.Add("The eventdate [" + reportedEvent.Begin?.ToString() + "] of [LiveMusicEvent: " + reportedEvent.Display + "] cannot be interpreted as a date. We are unable to identify a LiveMusicEvent without the correct date.", EnumLogLevel.Warning, LogMsgType.IgnoreConcert);
                return false;
            }
            else if (_checkerSourceData.MaxCheckDate < reportedEvent.Begin.Value)
            {
                _log.Add("The eventdate [" + reportedEvent.Begin?.ToString() + "] of [LiveMusicEvent: " + reportedEvent.Display + "] is past the defined maximum check date of [" + _checkerSourceData.MaxCheckDate.ToShortDateString() + "]. Concert is ignored and not checked.", EnumLogLevel.Warning, LogMsgType.IgnoreConcert);
                return false;
            }
            else if (reportedEvent.Venue == null)
            {
                _log.Add("There is no venue for the [LiveMusicEvent: " + reportedEvent.Display + "]. We are unable to identify a LiveMusicEvent without the venue.", EnumLogLevel.Warning, LogMsgType.IgnoreConcert);
                return false;
            }
            else if (String.IsNullOrWhiteSpace(reportedEvent.Venue.Address?.Postalcode))
            {
                _log.Add("The postal code for the [LiveMusicEvent: " + reportedEvent.Display + "]. We are unable to identify a LiveMusicEvent without the postal code of the venue.", EnumLogLevel.Warning, LogMsgType.IgnoreConcert);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Strict match: the reported begin lies inside the Gema begin-to-end range (a single day
        /// when End is null), and the postal codes are equal ignoring case. The lowercased venue
        /// names must differ by at most one edit, at least two works must be equal, and the start
        /// times must agree when both are given.
        /// </summary>
        private bool AreLiveMusicEventsEqual(LiveMusicEvent reportedEvent, LiveMusicEvent gemaEvent, LivePerformance reportedPerformance, LivePerformance gemaPerformance)
        {
            DateTime eventDateFromGemaFrom, eventDateFromGemaTo;

            eventDateFromGemaFrom = gemaEvent.Begin.Value.Value;            
            eventDateFromGemaTo = gemaEvent.End?.Value ?? gemaEvent.Begin.Value.Value;

            if (reportedEvent.Begin.Value < eventDateFromGemaFrom
                || reportedEvent.Begin.Value > eventDateFromGemaTo)
                return false;

            if (!reportedEvent.Venue.Address.Postalcode.Equals(gemaEvent.Venue.Address.Postalcode, StringComparison.InvariantCultureIgnoreCase))
                return false;

            // Lowercasing keeps case differences from counting as edits; "Stadthalle" against
            // "Stadhalle" gives a distance of 1 and passes.
            var venueNameDistance = reportedEvent.Venue.NameDisplay.ToLower().DamerauLevenshteinDistance(gemaEvent.Venue.NameDisplay.ToLower());

            if (venueNameDistance > 1)
                return false;

            if (CompareHelper.GetEqualWorksCount(reportedPerformance, gemaPerformance, true) < 2)
                return false;

            // If either start time is blank, the time check is skipped and the events can still be
            // equal.
            if (!String.IsNullOrWhiteSpace(reportedPerformance.StartTime) && !String.IsNullOrWhiteSpace(gemaPerformance.StartTime) && !reportedPerformance.StartTimeAsTimeSpan.Equals(gemaPerformance.StartTimeAsTimeSpan))
                return false;

            return true;
        }        
        /// <summary>
        /// Returns null unless the reported begin falls within the Gema range widened by one day on
        /// each side and at least one work is equal. Example: a Gema event on the 10th with no End
        /// accepts a reported event on the 11th with OneDayOff set, and rejects one on the 12th.
        /// </summary>
        public LiveMusicEventSimilarity AreLiveMusicEventsSimilar(LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, LiveMusicEvent gemaEvent, LivePerformance gemaPerformance)
        {
            DateTime eventDateFromGemaFrom, eventDateFromGemaTo;
            eventDateFromGemaFrom = gemaEvent.Begin.Value.Value;            
            eventDateFromGemaTo = gemaEvent.End?.Value ?? gemaEvent.Begin.Value.Value;

            if (reportedEvent.Begin.Value < eventDateFromGemaFrom.AddDays(-1)
                || reportedEvent.Begin.Value > eventDateFromGemaTo.AddDays(1))
                return null;

            int numberOfWorksMatched = CompareHelper.GetEqualWorksCount(reportedPerformance, gemaPerformance, true);
            if (numberOfWorksMatched == 0)
                return null;

            LiveMusicEventSimilarity similarity = new LiveMusicEventSimilarity();
            similarity.OneDayOff = reportedEvent.Begin.Value < eventDateFromGemaFrom
                || reportedEvent.Begin.Value > eventDateFromGemaTo;

            // The Gema event's venue, address, postal code and city are dereferenced directly, so
            // they must be set.
            if (reportedEvent.Venue.Address.Postalcode.Equals(gemaEvent.Venue.Address.Postalcode, StringComparison.InvariantCultureIgnoreCase))
                similarity.SamePostalCode = true;

            // This is an edit distance, so 0 means identical names and larger values mean less
            // alike.
            similarity.VenueNameSimilarity = reportedEvent.Venue.NameDisplay.ToLower().DamerauLevenshteinDistance(gemaEvent.Venue.NameDisplay.ToLower());
            // If either organiser is missing, OrganiserNameSimilarity keeps its default value.
            if (reportedEvent.Organiser != null && gemaEvent.Organiser != null)
                similarity.OrganiserNameSimilarity = reportedEvent.Organiser.NameDisplay.ToLower().DamerauLevenshteinDistance(gemaEvent.Organiser.NameDisplay.ToLower());

            Artist reportedArtist = reportedPerformance.GetArtistOfPerformance(_checkerSourceData.ArtistsInReported);
            Artist gemaArtist = gemaPerformance.GetArtistOfPerformance(_checkerSourceData.ArtistsInGema);

            // A missing artist on either side counts as a different artist.
            if (gemaArtist == null || reportedArtist == null)
                similarity.SameArtist = false;
            else
                similarity.SameArtist = reportedArtist.NameDisplay.Equals(gemaArtist.NameDisplay, StringComparison.OrdinalIgnoreCase);

            if (reportedEvent.Venue.Address.City.Equals(gemaEvent.Venue.Address.City, StringComparison.InvariantCultureIgnoreCase))
                similarity.SameCity = true;

            similarity.WorkStatus = GetStatus(reportedPerformance, gemaPerformance, reportedEvent.Venue.Address.Country);
            similarity.SameWorksCount = numberOfWorksMatched;
            similarity.MissingWorksCount = GetMissingWorksCount(reportedPerformance, gemaPerformance);

            // Unlike the equality test, blank start times are not excluded here; the parsed values
            // are compared as they are.
            if (reportedPerformance.StartTimeAsTimeSpan.Equals(gemaPerformance.StartTimeAsTimeSpan))
                similarity.SameStartTime = true;

            return similarity;
        }

        /// <summary>
        /// Events in a country outside Countries2Check are Ok; a blank country falls through to the
        /// work check. Each administered reported work must find an unused equal Gema work, and the
        /// first miss returns WorksMissing. Example: reported A, A against Gema A gives
        /// WorksMissing.
        /// </summary>
        public CheckerResult GetStatus(LivePerformance reported, LivePerformance gema, string countryOfEvent)
        {
            if (!String.IsNullOrWhiteSpace(countryOfEvent))
                if (!_checkerSourceData.Countries2Check.Contains(countryOfEvent, StringComparer.OrdinalIgnoreCase))
                    return CheckerResult.Ok;

            if (gema == null)
                return CheckerResult.EventMissing;

            // The copy lets matched works be removed without changing the Gema setlist.
            List<Work> worksToFind = new List<Work>(gema.Setlist.Works);

            foreach (Work work in reported.Setlist.Works)
            {
                if (!CompareHelper.IsAdministeredWork(work, _checkerSourceData))
                {
                    continue; // Work is not one we administer.                   
                }

                bool workFound = false;
                foreach (Work w in worksToFind)
                {
                    if (CompareHelper.WorksEqual(work, w, false))
                    {
                        workFound = true;
                        // Breaking right after Remove is required, because continuing a foreach
                        // over a list that has changed would throw.
                        worksToFind.Remove(w);
                        break;
                    }
                }

                if (!workFound)
                    return CheckerResult.WorksMissing;
            }

            return CheckerResult.Ok;
        }

        /// <summary>
        /// Counts administered reported works that have no unused counterpart in the Gema setlist.
        /// </summary>
        public int GetMissingWorksCount(LivePerformance reported, LivePerformance gema)
        {
            return GetMissingAdministeredWorks(reported.Setlist.Works, gema.Setlist.Works).Count();
        }

        /// <summary>
        /// A null expected list yields an empty result. A null existing list returns every expected
        /// work, administered or not, with no filtering.
        /// </summary>
        public List<Work> GetMissingAdministeredWorks(IEnumerable<Work> expectedWorks, IEnumerable<Work> existingWorks)
        {
            if (expectedWorks == null)
                return new List<Work>();

            if (existingWorks == null)
                return expectedWorks.ToList();

            List<Work> result = new List<Work>();

            // Each existing work can satisfy only one expected work, so duplicates are counted
            // correctly.
            List<Work> worksToFind = new List<Work>(existingWorks);

            foreach (Work expectedWork in expectedWorks)
            {
                if(CompareHelper.IsAdministeredWork(expectedWork, _checkerSourceData))
                {
                    if (existingWorks == null)
                    {
                        result.Add(expectedWork);
                        continue;
                    }

                    bool workFound = false;
                    foreach (Work work in worksToFind)
                    {
                        if (CompareHelper.WorksEqual(expectedWork, work, false))
                        {
                            workFound = true;
                            // As in GetStatus, the break must directly follow Remove to keep the
                            // enumeration valid.
                            worksToFind.Remove(work);
                            break;
                        }
                    }

                    if (!workFound)
                        result.Add(expectedWork);
                }

            }

            return result;
        }

        /// <summary>
        /// Returns the first Gema performance whose artist matches leniently. Otherwise it returns
        /// the one with the highest SameWorksCount, where a null similarity counts as 0. The first
        /// performance wins ties, and an event with no performances yields null.
        /// </summary>
        public LivePerformance GetFittingPerformance(LiveMusicEvent gemaEvent, LiveMusicEvent reportedEvent, LivePerformance reportedPerformance, Artist reportedArtist)
        {
            Dictionary<LivePerformance, LiveMusicEventSimilarity> dic = new Dictionary<LivePerformance, LiveMusicEventSimilarity>();
            foreach (LivePerformance p in gemaEvent.Performances)
            {
                Artist currentArtist = p.GetArtistOfPerformance(_checkerSourceData.ArtistsInGema);
                if (reportedArtist.EqualsLenient(currentArtist) == true)
                {
                    return p;
                }

                dic.Add(p, AreLiveMusicEventsSimilar(reportedEvent, reportedPerformance, gemaEvent, p));
            }


            LivePerformance lp = null;
            LiveMusicEventSimilarity lms = null;
            foreach (LivePerformance x in dic.Keys)
            {
                if (lp == null || (lms?.SameWorksCount ?? 0) < (dic[x]?.SameWorksCount ?? 0))
                {
                    lp = x;
                    lms = dic[x];
                }
            }

            return lp;
        }

        /// <summary>
        /// Linear search that rebuilds each candidate's key from its Gema event, performance and
        /// artist and compares it with Equals.
        /// </summary>
        private PossibleHit GetPossibleHitFromKey(ConcertMappingKey keyToMatch, HashSet<PossibleHit> candidates)
        {
            foreach(PossibleHit ph in candidates)
            {
                ConcertMappingKey candidateKey = ConcertMappingKey.Create(ph.GemaEvent, ph.GemaPerformance, ph.GemaArtist);
                if (keyToMatch.Equals(candidateKey))
                {
                    return ph;
                }
            }

            return null;
        }

        /// <summary>
        /// True when the country is blank or is not in Countries2Check, compared ordinally ignoring
        /// case.
        /// </summary>
        public bool WrongCountry(string countryOfEvent)
        {
            if (String.IsNullOrWhiteSpace(countryOfEvent))
                return true;

            else if (!_checkerSourceData.Countries2Check.Contains(countryOfEvent, StringComparer.OrdinalIgnoreCase))
                return true;

            return false;
        }        
    }
}
