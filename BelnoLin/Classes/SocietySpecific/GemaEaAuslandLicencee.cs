/*
 * One licencee within a GemaEaAusland report, holding identifying names and codes, a billing
 * society and the licencors listed under it.
 */
using DevFsSparql.RdfCreation;
using System.Collections.Generic;

namespace BelnoLin.Classes.SocietySpecific {
    [RdfClass("http://creativeartefact.org/ontology/GemaEaAuslandLicencee")]
    public class GemaEaAuslandLicencee : ItemBase {
        public GemaEaAuslandLicencee(string name) : base(name) {
            Licencors = new List<GemaEaAuslandLicencor>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/shortName")]
        public string ShortName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/licenceeName")]
        public string LicenceeName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/tisCode")]
        public string TisCode { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/internalIdentifier")]
        public string InternalIdentifier { get; set; }

        /// <summary>
        /// Mapped to the same bySociety IRI that GemaEaUBase uses for Society.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/bySociety")]
        public CopyrightCollectingSociety BillingSociety { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/distributionCategory")]
        public string DistributionCategory { get; set; }

        /// <summary>
        /// Unlike the report's own licencee list, this one has a public setter, so it can be
        /// replaced, or set to null, after the constructor has made it empty.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/hasLicenced")]
        public List<GemaEaAuslandLicencor> Licencors { get; set; }
    }
}
