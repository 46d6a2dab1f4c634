/*
 * One beneficiary of a GemaEaU report, marked dependent on GemaEaU. It holds Ykto and Hkto numbers
 * and names, a role code, an optional outage-extra amount with its currency, and its works.
 */
using DevFsSparql.RdfCreation;
using System.Collections.Generic;

namespace BelnoLin.Classes.SocietySpecific {
    [RdfClass("http://creativeartefact.org/ontology/GemaEaUBeneficiary")]
    [IsDependentClass(typeof(GemaEaU))]
    public class GemaEaUBeneficiary : ItemBase {
        public GemaEaUBeneficiary(string name) : base(name) {
            Works = new List<GemaEaUWork>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/ykto")]
        public int? Ykto { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hkto")]
        public int? Hkto { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hktoName")]
        public string HktoName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/yktoName")]
        public string YktoName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/beneficiaryRole")]
        public int? Role { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/outageExtra")]
        public double? OutageExtraAmount { get; set; }

        /// <summary>
        /// Shares the currency IRI with GemaEaUWork.Currency. Here it belongs to OutageExtraAmount,
        /// which may be null while a currency is still set.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/currency")]
        public string OutageExtraCurrency { get; set; }

        /// <summary>
        /// Has a public setter, so after construction it may be replaced or set to null.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/containsGemaEaUWork")]
        public List<GemaEaUWork> Works { get; set; }
    }
}
