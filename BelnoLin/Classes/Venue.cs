/*
 * Represents a venue entity, marked independent, with a free-text type and an Address;
 * LiveMusicEvent refers to it through its Venue property.
 */
using DevFsSparql.RdfCreation;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Venue")]
    [IsIndependentClass]
    public class Venue : ItemBase
    {
        public Venue(string name) : base(name)
        {
        }

        [RdfProperty("http://creativeartefact.org/ontology/venueType")]
        public string VenueType { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasAddress")]
        public Address Address { get; set; }
    }
}
