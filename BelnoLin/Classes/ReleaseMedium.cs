/*
 * Represents one medium of a Release, marked dependent on it, holding its tracks and a format
 * value that Release.Display gathers into its label.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;
using BelnoLin.Individuals;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/ReleaseMedium")]
    [IsDependentClass(typeof(Release))]
    public class ReleaseMedium : ItemBase
    {
        public ReleaseMedium(string name) : base(name)
        {
            Tracks = new List<Track>();
            // notSet is the starting format, and Release.Display still lists it as a format.
            ReleaseMediumType = EnumReleaseMediumType.notSet;
        }

        [RdfProperty("http://creativeartefact.org/ontology/containsTrack")]
        public List<Track> Tracks { get; private set; }

        [RdfIndividual("http://creativeartefact.org/ontology/releaseFormat")]
        public EnumReleaseMediumType ReleaseMediumType { get; set; }
    }
}
