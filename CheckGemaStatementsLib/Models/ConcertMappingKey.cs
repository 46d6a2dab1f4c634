/*
 * Identifies a concert by six strings: event date, postal code, city, venue name, artist name and
 * show time. Equality and hashing both use ordinal string comparison of all six fields, so keys
 * can serve as dictionary and set entries in CheckerSourceData. Create builds a key from loaded
 * objects. GetDataItems goes the other way, looking up in a datastore the artist, event and
 * performance a key describes.
 */
using BelnoLin;
using BelnoLin.Classes;

namespace CheckGemaStatementsLib.Models
{
    public class ConcertMappingKey
    {
        public string EventDate { get; set; }
        public string Postalcode { get; set; }
        public string City { get; set; }
        public string VenueName { get; set; }
        public string ArtistName { get; set; }
        public string ShowTime { get; set; }

        public override bool Equals(object obj)
        {
            ConcertMappingKey p = obj as ConcertMappingKey;
            if (p == null)
                return false;

            // CompareOrdinal returns 0 for two nulls, so a field that is null on both keys counts
            // as equal; null against any string differs.
            if (string.CompareOrdinal(this.EventDate, p.EventDate) != 0) return false;
            if (string.CompareOrdinal(this.Postalcode, p.Postalcode) != 0) return false;
            if (string.CompareOrdinal(this.City, p.City) != 0) return false;
            if (string.CompareOrdinal(this.VenueName, p.VenueName) != 0) return false;
            if (string.CompareOrdinal(this.ArtistName, p.ArtistName) != 0) return false;
            if (string.CompareOrdinal(this.ShowTime, p.ShowTime) != 0) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Each field's hash is added to a running result that starts at 13 and is multiplied
            // by 7 at each step, with null adding 0. Overflow wraps in the default unchecked
            // context. Equal keys hash alike because string hashing agrees with ordinal equality.
            int result = 13;
            result = result * 7 + (EventDate != null ? EventDate.GetHashCode() : 0);
            result = result * 7 + (Postalcode != null ? Postalcode.GetHashCode() : 0);
            result = result * 7 + (City != null ? City.GetHashCode() : 0);
            result = result * 7 + (VenueName != null ? VenueName.GetHashCode() : 0);
            result = result * 7 + (ArtistName != null ? ArtistName.GetHashCode() : 0);
            result = result * 7 + (ShowTime != null ? ShowTime.GetHashCode() : 0);

            return result;
        }

        public static ConcertMappingKey Create(LiveMusicEvent liveMusicEvent, LivePerformance livePerformance, Artist artist)
        {
            // Returns null when there is no event. The performance and artist may be null, in
            // which case their fields stay null.
            if (liveMusicEvent == null)
                return null;

            ConcertMappingKey result = new ConcertMappingKey();

            result.ArtistName = artist?.NameDisplay;
            result.City = liveMusicEvent?.Venue?.Address?.City;
            result.EventDate = liveMusicEvent?.Begin.OriginalValue;
            result.Postalcode = liveMusicEvent?.Venue?.Address?.Postalcode;
            result.VenueName = liveMusicEvent?.Venue?.NameDisplay;
            result.ShowTime = livePerformance?.StartTime;

            return result;
        }


        /// <summary>
        /// Matches the artist by exact display name, then the first event whose date, venue name,
        /// city and postal code all exist and equal the key, then the first performance of that
        /// event that belongs to the artist and starts at ShowTime. The out values hold whatever
        /// was found, and true is returned only when all three are set.
        /// </summary>
        public bool GetDataItems(ItemBaseDatastore data, out LiveMusicEvent liveMusicEvent, out LivePerformance livePerformance, out Artist artist)
        {
            LiveMusicEvent _liveMusicEvent = null;
            LivePerformance _livePerformance = null;
            Artist _artist = null;

            foreach (var artistTmp in data.Get<Artist>())
            {
                if (artistTmp.NameDisplay.Equals(this.ArtistName))
                {
                    _artist = artistTmp;
                    break;
                }
            }

            if (_artist != null)
            {
                // Events are searched only once the artist is known, since the performance test
                // needs the artist's performances.
                foreach (var liveMusicEventTmp in data.Get<LiveMusicEvent>())
                {
                    string eventDateTmp = liveMusicEventTmp.Begin?.OriginalValue;
                    string venueNameTmp = liveMusicEventTmp.Venue?.NameDisplay;
                    string cityTmp = liveMusicEventTmp.Venue?.Address?.City;
                    string postalcodeTmp = liveMusicEventTmp.Venue?.Address?.Postalcode;

                    if (eventDateTmp != null && string.Equals(eventDateTmp, this.EventDate) && venueNameTmp != null && string.Equals(venueNameTmp, this.VenueName) && cityTmp != null && string.Equals(cityTmp, this.City) && postalcodeTmp != null && string.Equals(postalcodeTmp, this.Postalcode))
                    {
                        _liveMusicEvent = liveMusicEventTmp;

                        foreach (var livePerformanceTmp in liveMusicEventTmp.Performances)
                        {
                            if (_artist.Performances.Contains(livePerformanceTmp) && livePerformanceTmp.StartTime.Equals(this.ShowTime))
                            {
                                _livePerformance = livePerformanceTmp;
                                break;
                            }
                        }

                        // Only the first matching event is examined; if it has no fitting
                        // performance, livePerformance stays null and the method returns false.
                        break;

                    }
                }

            }

            liveMusicEvent = _liveMusicEvent;
            livePerformance = _livePerformance;
            artist = _artist;

            if (liveMusicEvent == null || livePerformance == null || artist == null)
                return false;


            return true;
        }


    }
}
