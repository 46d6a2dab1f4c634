/*
 * One candidate GEMA counterpart for a reported performance: an event, a performance and an
 * artist, together with their similarity. When the candidate is chosen, UpdateResultItem copies
 * its three objects into the result item.
 */
using BelnoLin.Classes;

namespace CheckGemaStatementsLib.Models
{
    public class PossibleHit
    {
        public LiveMusicEvent GemaEvent { get; }
        public LivePerformance GemaPerformance { get; }
        public Artist GemaArtist { get; }

        public LiveMusicEventSimilarity Similarity { get; }

        public PossibleHit(LiveMusicEvent gemaEvent, LivePerformance gemaPerformance, Artist gemaArtist, LiveMusicEventSimilarity similarity)
        {
            this.GemaEvent = gemaEvent;
            this.GemaPerformance = gemaPerformance;
            this.GemaArtist = gemaArtist;
            this.Similarity = similarity;
        }
    }
}
