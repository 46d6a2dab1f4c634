/*
 * Collects signals of how closely a GEMA event resembles a reported one and turns them into a
 * MatchingConfidence between 0 and 100.
 */
using CheckGemaStatementsLib.Models.Enums;

namespace CheckGemaStatementsLib.Models
{
    public class LiveMusicEventSimilarity
    {
        public bool OneDayOff { get; set; }

        public bool SamePostalCode { get; set; }

        public bool SameCity { get; set; }

        public double VenueNameSimilarity { get; set; }

        public CheckerResult WorkStatus { get; set; }
        public int SameWorksCount { get; set; }
        public int MissingWorksCount { get; set; }

        public bool SameStartTime { get; set; }

        public bool SameArtist { get; set; }

        public double OrganiserNameSimilarity { get; set; }

        public LiveMusicEventSimilarity()
        {
            this.OneDayOff = false;
            this.SamePostalCode = false;
            this.SameCity = false;
            // With MaxValue the venue name factor is practically 0, so only postal code and city
            // contribute until a value is set. OrganiserNameSimilarity is not set here and stays
            // 0, which yields the full 30 organiser points.
            this.VenueNameSimilarity = double.MaxValue;
            this.WorkStatus = CheckerResult.notSet;
            this.SameWorksCount = 0;
            this.MissingWorksCount = 0;
            this.SameStartTime = false;
        }

        public int MatchingConfidence
        {
            get
            {
                // Each ratio is read as a percentage and combined as 1 minus the product of the
                // complements. Example: not one day off gives 20, same postal code and city with
                // VenueNameSimilarity 0 gives 80, same artist 25, no works 0, other start time 0,
                // OrganiserNameSimilarity 0 gives 30. Then 1 - 0.8*0.2*0.75*0.7 = 0.916, so the
                // result is 92.
                double mc = (1 - (1 - DateRatio / 100) * (1 - VenueRatio / 100) * (1 - ArtistRatio / 100) * (1 - SetlistRatio / 100) * (1 - StartTimeRatio / 100) * (1 - OrganiserRatio / 100));
                return System.Convert.ToInt32(mc * 100);
            }

        }

        private double DateRatio
        {
            get
            {
                if (this.OneDayOff)
                    return 0;

                return 20;
            }
        }

        private double VenueRatio
        {
            get
            {
                // A value of 0 gives the full factor of 1, and larger values shrink it toward 0;
                // for example, 1 gives 0.5.
                double nameFactor = (1 / (this.VenueNameSimilarity + 1));

                if (this.SamePostalCode && this.SameCity)
                    return 70 + 10 * nameFactor;
                else if (this.SamePostalCode || this.SameCity)
                    return 55 + 10 * nameFactor;
                else
                    return 10 * nameFactor;
            }
        }
        private double ArtistRatio
        {
            get
            {

                if (this.SameArtist)
                    return 25;

                return 0;

            }
        }
        private double SetlistRatio
        {
            get
            {
                if (this.SameWorksCount + this.MissingWorksCount == 0)
                    return 0;

                // Example: 3 same and 1 missing give 30 * 3 / 4 = 22.5.
                return 30d * this.SameWorksCount / (this.SameWorksCount + this.MissingWorksCount);
            }
        }

        private double StartTimeRatio
        {
            get
            {
                if (this.SameStartTime)
                    return 20;

                return 0;
            }
        }

        private double OrganiserRatio
        {
            get
            {
                double orgFactor = (1 / (this.OrganiserNameSimilarity + 1));
                return 30 * orgFactor;
            }
        }
    }
}
