/*
 * Single work line of a GemaEaAusland report: title, work and version numbers, composer and
 * arranger names, share, amount and currency. Several of its IRIs are reused from GemaEaUWork.
 */
using DevFsSparql.RdfCreation;

namespace BelnoLin.Classes.SocietySpecific {
    public class GemaEaAuslandWork : ItemBase {
        public GemaEaAuslandWork(string name) : base(name) { }

        [RdfProperty("http://creativeartefact.org/ontology/workTitle")]
        public string WorkTitle { get; set; }

        /// <summary>
        /// WorkNumber and WorkVersionNumber are not nullable, so an unset value reads as zero.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/workNumber")]
        public long WorkNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/workVersionNumber")]
        public int WorkVersionNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/nameOfComposer")]
        public string ComposerName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/nameOfArranger")]
        public string ArrangerName { get; set; }

        /// <summary>
        /// An integer code that may be null, unlike the string DistributionCategory on the
        /// licencee.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/distributionCategoryOfAffiliateSociety")]
        public int? DistributionCategoryOfAffiliateSociety { get; set; }

        /// <summary>
        /// Share is nullable while Amount is not, so a missing amount reads as 0.0 rather than as
        /// absent.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/share")]
        public double? Share { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/royaltyStatementAmount")]
        public double Amount { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/currency")]
        public string Currency { get; set; }
    }
}
