/*
 * Represents an organiser entity, marked independent, whose only property of its own is an
 * Address; its name is passed to ItemBase.
 */
using DevFsSparql.RdfCreation;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Organiser")]
    [IsIndependentClass]
    public class Organiser : ItemBase
    {
        public Organiser(string name) : base(name)
        {
        }

        [RdfProperty("http://creativeartefact.org/ontology/hasAddress")]
        public Address Address { get; set; }
    }
}
