/*
 * Abstract base for GemaEaU and GemaEaAusland, holding the fields both reports share: section,
 * report name, society, and a begin and end date.
 */
using DevFsSparql.RdfCreation;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;

namespace BelnoLin.Classes.SocietySpecific {
    public abstract class GemaEaUBase : ItemBase{
        /// <summary>
        /// Protected, so only subclasses construct it. Section is not set here and keeps its enum
        /// default.
        /// </summary>
        protected GemaEaUBase(string name) : base(name) { }

        [RdfProperty("http://creativeartefact.org/ontology/hasSection")]
        public EnumCopyrightClearingCategory Section { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/reportName")]
        public string ReportName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/bySociety")]
        public CopyrightCollectingSociety Society { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/begin")]
        public DateTimeValueWrapper Begin { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/end")]
        public DateTimeValueWrapper End { get; set; }
    }
}
