/*
 * Represents a producer entity, marked independent, that adds nothing beyond the name handed to
 * ItemBase; ReleaseGroup refers to it.
 */
using DevFsSparql.RdfCreation;

#pragma warning disable 1591

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Producer")]
    [IsIndependentClass]
    public class Producer : ItemBase
    {
        public Producer(string name) : base(name)
        {
        }
    }
}
