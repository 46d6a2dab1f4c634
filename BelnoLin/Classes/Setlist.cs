/*
 * Holds a named list of works, referred to by LivePerformance; Works is created empty and can only
 * be filled in place, not replaced.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;

#pragma warning disable 1591
namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Setlist")]
    public class Setlist : ItemBase
    {
        public Setlist(string name) : base(name)
        {
            Works = new List<Work>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/containsWork")]
        public List<Work> Works { get; private set; }
    }
}
