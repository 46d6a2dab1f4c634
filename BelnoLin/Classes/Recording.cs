/*
 * Holds a recording of a Work with its codes, dates and style. Releases reach recordings only
 * through ReleaseMedium and Track, and a recording holds no link back. The methods therefore
 * search supplied releases or release groups and walk their media and tracks to find where this
 * recording appears.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Recording")]
    [IsIndependentClass]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/recording.png")]
    public class Recording : ItemBase
    {
        public Recording(string title) : base(title)
        {
        }

        [RdfProperty("http://creativeartefact.org/ontology/manifestationOf")]
        public Work Work { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/isrcCode")]
        public string Isrc { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/masteringDate")]
        public string MasteringDate { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/duration")]
        public string Duration { get; set; }

        /// <summary>
        /// Unlike most lists in these classes, Tags is not created in the constructor and has a
        /// public setter, so it is null until assigned.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/tag")]
        public List<string> Tags { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/isFirstCommercialReleaseOfWork")]
        public bool? IsFirstCommercialReleaseOfWork { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/releaseDate")]
        public string ReleaseDate { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/musicStyle")]
        public string MusicStyle { get; set; }

        /// <summary>
        /// Lazily yields, in input order, each release that contains this recording; the check runs
        /// only as the caller enumerates.
        /// </summary>
        public IEnumerable<Release> ReleasesContainingThisRecording(IEnumerable<Release> releases)
        {
            foreach (var release in releases)
                if (ReleaseContainsThisRecording(release))
                    yield return release;
        }

        /// <summary>
        /// Flattens each group's Releases, so a release listed in two groups is yielded twice.
        /// </summary>
        public IEnumerable<Release> ReleasesContainingThisRecording(
            IEnumerable<ReleaseGroup> releaseGroups)
        {
            foreach (var releaseGroup in releaseGroups)
                foreach (var release in releaseGroup.Releases)
                    if (ReleaseContainsThisRecording(release))
                        yield return release;
        }

        /// <summary>
        /// Compares each track's Recording to this instance with Equals, so the match follows
        /// whatever equality applies to Recording. It returns true at the first hit, and false when
        /// the release has no media or no tracks.
        /// </summary>
        public bool ReleaseContainsThisRecording(Release release)
        {
            foreach (var releaseMedium in release.ReleaseMedia)
                foreach (var track in releaseMedium.Tracks)
                    if (track.Recording.Equals(this))
                        return true;
            return false;
        }
    }
}
