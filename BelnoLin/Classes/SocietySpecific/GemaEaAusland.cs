/*
 * Report record of the GemaEaAusland kind. It adds an original report name and payment date to the
 * shared fields of GemaEaUBase, and it owns a list of licencees, each of which holds licencors and
 * their works.
 */
using DevFsSparql.RdfCreation;
using BelnoLin.ValueWrapper;
using System.Collections.Generic;

namespace BelnoLin.Classes.SocietySpecific {
    [RdfClass("http://creativeartefact.org/ontology/GemaEaAusland")]
    [IsIndependentClass]
    public class GemaEaAusland : GemaEaUBase {
        public GemaEaAusland(string name) : base(name) {
            Licencees = new List<GemaEaAuslandLicencee>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/originalReportName")]
        public string OriginalReportName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/originalPaymentDate")]
        public DateTimeValueWrapper OriginalPaymentDate { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasLicencee")]
        public List<GemaEaAuslandLicencee> Licencees { get; private set; }
    }
}
