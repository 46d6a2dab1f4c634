/*
 * Records one membership in an ArtistGroup, marked dependent on that class, linking an
 * ArtistPerson with begin and end kept as strings and a list of instruments played.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/MembershipInformation")]
    [IsDependentClass(typeof(ArtistGroup))]
    public class MembershipInformation : ItemBase
    {
        public MembershipInformation(string name) : base(name)
        {
            // PlaysInstrument has a private setter, so this list is the one instance callers add
            // to, and it is not null after construction.
            PlaysInstrument = new List<string>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/begin")]
        public string Begin { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/end")]
        public string End { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/ofArtist")]
        public ArtistPerson ArtistPerson { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/playsInstrument")]
        public List<string> PlaysInstrument { get; private set; }
    }
}
