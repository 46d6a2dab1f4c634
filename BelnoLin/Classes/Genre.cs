/*
 * Declares Genre as an independent RDF class that holds only the name given to ItemBase.
 */
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Genre")]
    [IsIndependentClass]
    public class Genre : ItemBase
    {
        public Genre(string name) : base(name)
        {
        }
    }
}
