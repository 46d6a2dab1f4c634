/*
 * Report record of the GemaEaU kind. It adds a segment number to GemaEaUBase and owns
 * beneficiaries, each holding its own works.
 */
using DevFsSparql.RdfCreation;
using System.Collections.Generic;

namespace BelnoLin.Classes.SocietySpecific {
    [RdfClass("http://creativeartefact.org/ontology/GemaEaU")]
    [IsIndependentClass]
    public class GemaEaU : GemaEaUBase {
        public GemaEaU(string name) : base(name) {
            Beneficiaries = new List<GemaEaUBeneficiary>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/segment")]
        public int? Segment { get; set; }

        /// <summary>
        /// Only assignable inside the class; the constructor makes it empty.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/forBeneficiary")]
        public List<GemaEaUBeneficiary> Beneficiaries { get; private set; }
    }
}
