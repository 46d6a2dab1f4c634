/*
 * Holds one territory entry under a publishing contract item or an author work right share. It
 * records an exclusion flag, three collection shares, a territory name and a TIS code.
 */
using DevFsSparql.RdfCreation;

#pragma warning disable 1591

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/TerritoryOfControl")]
    [IsDependentClass(typeof(PublishingContractItem), typeof(AuthorWorkRightShare))]
    public class TerritoryOfControl : ItemBase
    {
        public TerritoryOfControl(string name) : base(name)
        {
        }

        [RdfProperty("http://creativeartefact.org/ontology/exclusionIndicator")]
        public bool? ExclusionIndicator { get; set; }

        /// <summary>
        /// The three shares are non-nullable doubles, so an unset share reads as 0 rather than
        /// missing, and nothing here bounds their range.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/mechanicalCollectionShare")]
        public double MechanicalCollectionShare { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/performanceCollectionShare")]
        public double PerformanceCollectionShare { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/synchronisationCollectionShare")]
        public double SynchronisationCollectionShare { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/territoryName")]
        public string TerritoryName { get; set; }

        /// <summary>
        /// TisCode is an int, so it reads as 0 when never set.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/tisCode")]
        public int TisCode { get; set; }
    }
}
