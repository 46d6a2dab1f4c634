/*
 * Holds a group of releases with producer, genres, group type, tags and texts. Releases and Genres
 * are created empty with private setters, while Tags is left null with a public setter. Recording
 * walks Releases when searching groups.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;
using BelnoLin.Individuals;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/ReleaseGroup")]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/releasegroup.png")]
    [IsIndependentClass]
    public class ReleaseGroup : ItemBase
    {
        public ReleaseGroup(string title) : base(title)
        {
            Releases = new List<Release>();
            Genres = new List<Genre>();
            // Starting at notSet makes an unassigned group type explicit; this enum property is
            // tagged with RdfIndividual rather than RdfProperty.
            ReleaseGroupType = EnumReleaseGroupType.notSet;
        }

        /// <summary>
        /// Artist is a plain string with no ontology attribute, not a link to an Artist entity.
        /// </summary>
        public string Artist { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/containsRelease")]
        public List<Release> Releases { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/producedBy")]
        public Producer Producer { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasGenre")]
        public List<Genre> Genres { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/musicBrainzId")]
        public string MusicBrainzId { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasReleaseGroupType")]
        public EnumReleaseGroupType ReleaseGroupType { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/tag")]
        public List<string> Tags { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/pressText")]
        public string PressText { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/musicStyle")]
        public string MusicStyle { get; set; }
    }
}
