/*
 * Single work line of a GemaEaU beneficiary, holding identification, the statement amount and
 * currency, show counts, share, factor, composer and arranger names, and music type.
 */
using DevFsSparql.RdfCreation;

namespace BelnoLin.Classes.SocietySpecific {
    [RdfClass("http://creativeartefact.org/ontology/GemaEaUWork")]
    [IsDependentClass(typeof(GemaEaUBeneficiary))]
    public class GemaEaUWork : ItemBase {
        public GemaEaUWork(string name) : base(name) { }

        [RdfProperty("http://creativeartefact.org/ontology/workTitle")]
        public string WorkTitle { get; set; }

        /// <summary>
        /// WorkNumber, WorkVersionNumber and Amount are non-nullable, so an unset value reads as
        /// zero rather than absent. The count, share and factor fields, by contrast, are nullable.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/workNumber")]
        public long WorkNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/workVersionNumber")]
        public int WorkVersionNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/royaltyStatementAmount")]
        public double Amount { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/currency")]
        public string Currency { get; set; }

        /// <summary>
        /// Three show counts are kept side by side: the real count as an integer, and the weighted
        /// and extrapolated counts as doubles. Each is null when not supplied.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/showCountReal")]
        public int? ShowCountReal { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/showCountWeighted")]
        public double? ShowCountWeighted { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/showCountExtrapolated")]
        public double? ShowCountExtrapolated { get; set; }

        /// <summary>
        /// Uses the same share IRI as GemaEaAuslandWork.Share.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/share")]
        public double? Share { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/factor")]
        public double? Factor { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/nameOfComposer")]
        public string ComposerName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/nameOfArranger")]
        public string ArrangerName { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/musicType")]
        public string MusicType { get; set; }
    }
}
