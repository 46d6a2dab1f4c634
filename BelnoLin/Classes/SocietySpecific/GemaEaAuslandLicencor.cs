/*
 * One licencor under a GemaEaAusland licencee. It carries the same Ykto, Hkto and role fields as
 * GemaEaUBeneficiary, mapped to the same IRIs, and lists its works.
 */
using DevFsSparql.RdfCreation;
using System.Collections.Generic;

namespace BelnoLin.Classes.SocietySpecific {
    [RdfClass("http://creativeartefact.org/ontology/GemaEaAuslandLicencor")]
    public class GemaEaAuslandLicencor : ItemBase {
        public GemaEaAuslandLicencor(string name) : base(name) {
            Works = new List<GemaEaAuslandWork>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/ykto")]
        public int? Ykto { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hkto")]
        public int? Hkto { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hktoName")]
        public string HktoName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/yktoName")]
        public string YktoName { get; set; }

        /// <summary>
        /// Stored as a nullable integer code under the beneficiaryRole IRI, not as an enum.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/beneficiaryRole")]
        public int? Role { get; set; }

        /// <summary>
        /// Starts empty from the constructor but has a public setter, so it can later be replaced.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/containsGemaEaAuslandWork")]
        public List<GemaEaAuslandWork> Works { get; set; }
    }
}
