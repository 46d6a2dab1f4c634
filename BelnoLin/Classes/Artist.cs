using DevFsSparql.RdfCreation;
using System.Collections.Generic;
using System.Linq;
using BelnoLin.Individuals;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// Artist is an independent class; each property with an RdfProperty or RdfIndividual attribute
    /// below becomes a property of the Artist ontology class. AllRecordings has no such attribute
    /// and is only computed from other properties.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/Artist")]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/artist.png")]
    [IsIndependentClass]
    public class Artist : ItemBase
    {
        /// <summary>
        /// Every list starts empty here. All lists except Tags have private setters, so they can
        /// only be assigned here and are never null. Tags has a public setter and can be replaced
        /// later, including with null.
        /// </summary>
        public Artist(string name) : base(name)
        {
            ReleaseGroups = new List<ReleaseGroup>();
            IpiNameNumbers = new List<string>();
            Isnis = new List<string>();
            Areas = new List<string>();
            Aliases = new List<string>();
            Tags = new List<string>();
            Performances = new List<LivePerformance>();
            // notSet marks that no artist type has been chosen. The XML schema has no tag for it,
            // so it stays notSet until code sets it.
            TypeOfArtist = EnumTypeOfArtist.notSet;
            Recordings = new List<Recording>();
        }

        /// <summary>
        /// Accessor for release groups
        /// XML-Tag: ReleaseGroupList > ReleaseGroup
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/hasReleaseGroup")]
        public List<ReleaseGroup> ReleaseGroups { get; private set; }

        /// <summary>
        /// Accessor for the IpiBaseNumbers
        /// XML-Tag: Artist > IpiBaseNumber
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/ipiBaseNumber")]
        [IsKey("IpiBaseNumber")]
        public string IpiBaseNumber { get; set; }

        /// <summary>
        /// Accessor for the IpiNameNumbers
        /// XML-Tag: Artist > IpiNameNumberList > IpiNameNumber
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/ipiNameNumber")]
        public List<string> IpiNameNumbers { get; private set; }

        /// <summary>
        /// Accessor for the music-brainz-ID
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/musicBrainzId")]
        [IsKey("mbId")]
        public string MusicBrainzId { get; set; }
        
        /// <summary>
        /// Accessor for the ISNI's
        /// XML-Tag: Artist > IsniList > Isni
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/isni")]
        public List<string> Isnis { get; private set; }

        /// <summary>
        /// Accessor for the AreaName property
        /// XML-Tag: Artist > AreaList > AreaName
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/area")]
        public List<string> Areas { get; private set; }

        /// <summary>
        /// Accessor for the BeginArea property
        /// XML-Tag: Artist > BeginAreaName
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/beginArea")]
        public string BeginArea { get; set; }

        /// <summary>
        /// Accessor for the Begin-Date property
        /// XML-Tag: Artist > Begin
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/begin")]
        public string Begin { get; set; }

        /// <summary>
        /// Accessor for the End-Date property
        /// XML-Tag: Artist > End
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/end")]
        public string End { get; set; }

        /// <summary>
        /// Accessor for the Alias property
        /// XML-Tag: AliasList > Alias
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/alias")]
        public List<string> Aliases { get; private set; }

        /// <summary>
        /// Accessor for the Tag property
        /// XML-Tag: TagList > Tag > Name
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/tag")]
        public List<string> Tags { get; set; }

        /// <summary>
        /// Accessor for the Performance property
        /// XML-Tag: PerformanceList > Performance
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/playsPerformance")]
        public List<LivePerformance> Performances { get; private set; }

        /// <summary>
        /// Accessor for the EnumTypeOfArtist property
        /// XML-Tag: (doesn't exist within the schema)
        /// </summary>
        /// <value></value>
        [RdfIndividual("http://creativeartefact.org/ontology/typeOfArtist")]
        public EnumTypeOfArtist TypeOfArtist { get; set; }

        /// <summary>
        /// Accessor for the normal Recording properties.
        /// XML-Tag: RecordingList > Recording
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/hasRecording")]
        public List<Recording> Recordings { get; private set; }

        /// <summary>
        /// Biography / Incipit of the artist
        /// XML-Tag: Artist > Biography
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/biography")]
        public string Biography { get; set; }

        /// <summary>
        /// One or two sentence biography of an artist
        /// XML-Tag: Artist > ShortInfo
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/shortInfo")]
        public string ShortInfo { get; set; }

        /// <summary>
        /// Logo URL of the artist (if one exists)
        /// XML-Tag: Artist > LogoUrl
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/logoUrl")]
        public string LogoUrl { get; set; }

        /// <summary>
        /// Picture URL of the artist (if one exists)
        /// XML-Tag: Artist > PictureUrl
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/pictureUrl")]
        public string PictureUrl { get; set; }

        /// <summary>
        /// Comma separated string with MusicStyles
        /// XML-Tag: Artist > MusicStyle
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/musicStyle")]
        public string MusicStyle { get; set; }

        /// <summary>
        /// Accessor for all recordings of an artist. (Ignores double Recording entries!)
        /// </summary>
        public HashSet<Recording> AllRecordings
        {
            // A new set is built on every read. Changing the returned set never changes the
            // artist, and each read walks the whole release tree again.
            get {
                // Whether two recordings count as the same is decided by Recording's Equals and
                // GetHashCode, not by their labels.
                HashSet<Recording> allRecordings = new HashSet<Recording>();

                foreach (Recording r in Recordings)
                {
                    if (!allRecordings.Contains(r))
                        allRecordings.Add(r);
                }

                // Recordings reached through release group, release, medium and track are merged
                // in. A recording that is listed directly and also appears on a track ends up in
                // the set once.
                foreach (ReleaseGroup releaseGroup in ReleaseGroups)
                {
                    foreach (Release release in releaseGroup.Releases)
                    {
                        foreach (ReleaseMedium medium in release.ReleaseMedia)
                        {
                            foreach (Track t in medium.Tracks)
                            {
                                // A track without a recording adds null to the set. HashSet keeps
                                // at most one null, so several such tracks give a single null
                                // entry.
                                if (!allRecordings.Contains(t.Recording))
                                    allRecordings.Add(t.Recording);
                            }
                        }
                    }
                }

                // With no recordings and no release groups this is an empty set, never null.
                return allRecordings;
            }
        }
    }
}
