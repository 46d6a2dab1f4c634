/*
 * Maps a single person as an artist to an RDF class, with name parts, gender and an address, each
 * exported under the ontology URI in its attribute.
 */
using DevFsSparql.RdfCreation;
using BelnoLin.Individuals;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/ArtistPerson")]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/artistperson.jpg")]
    [IsIndependentClass]
    public class ArtistPerson : ItemBase
    {
        /// <summary>
        /// Sets no defaults, so every string property stays null until assigned.
        /// </summary>
        public ArtistPerson(string name) : base(name) { }

        /// <summary>
        /// Gender is plain text here, not an individual like the TypeOfArtist on Artist.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/gender")]
        public string Gender { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/lastName")]
        public string LastName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/firstName")]
        public string FirstName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasAddress")]
        public Address Address { get; set; }
    }
}
