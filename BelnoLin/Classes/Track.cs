/*
 * Represents a numbered track on a ReleaseMedium that points to the Recording it represents;
 * Recording.ReleaseContainsThisRecording follows this link.
 */
using DevFsSparql.RdfCreation;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Track")]
    [IsDependentClass(typeof(ReleaseMedium))]
    public class Track : ItemBase
    {
        public Track(string title) : base(title)
        {
        }

        /// <summary>
        /// TrackNr is a string, so any ordering by it is textual unless the caller parses it.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/trackNumber")]
        public string TrackNr { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/represents")]
        public Recording Recording { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/musicBrainzId")]
        public string MusicBrainzId { get; set; }
    }
}
