/*
 * One part of a composite work, dependent on Work: it points to the used work and records how long
 * that work is used.
 */
using DevFsSparql.RdfCreation;

namespace BelnoLin.Classes {
    [RdfClass("http://creativeartefact.org/ontology/WorkComponent")]
    [IsDependentClass(typeof(Work))]
    public class WorkComponent : ItemBase {
        public WorkComponent(string name) : base(name) {

        }

        /// <summary>
        /// Uses the same usedWork IRI as Work.CompositeComponents.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/usedWork")]
        public Work UsedWork { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/duration")]
        public string DurationOfUsage { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/internalIdentifier")]
        public string InternalID { get; set; }
    }
}
