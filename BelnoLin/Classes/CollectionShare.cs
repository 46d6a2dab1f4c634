/*
 * Models collection shares for mechanical, performance and synchronisation rights as nullable
 * doubles, along with included and excluded territory sets and a nullable change flag, all mapped
 * to ontology IRIs for RDF export. Create is the way a share is linked to its owning
 * OwnershipShare: it names the share after the owner and adds it to the owner's CollectionShares
 * collection.
 */
using DevFsSparql.RdfCreation;
using System;
using System.Collections.Generic;
using VDS.RDF;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/CollectionShare")]
    [IsDependentClass(typeof(OwnershipShare))]
    public class CollectionShare : ItemBase
    {
        public CollectionShare(String name) : base(name)
        {
            // Both territory sets start empty rather than null, so callers can add codes directly.
            // The RDF writer treats a HashSet as a list and writes each int as its own literal
            // triple.
            this.IncludingTerritory = new HashSet<int>();
            this.ExcludingTerritory = new HashSet<int>();
        }

        /// <summary>
        /// The RDF writer formats double values with the invariant culture, so 0.5 is written as
        /// "0.5" whatever the current locale.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/collectionShareMechanical")]
        public Double? CollectionShareMechanical
        {
            get;
            set;
        }

        [RdfProperty("http://creativeartefact.org/ontology/collectionSharePerformance")]
        public Double? CollectionSharePerformance
        {
            get;
            set;
        }

        [RdfProperty("http://creativeartefact.org/ontology/collectionShareSynchronisation")]
        public Double? CollectionShareSynchronisation
        {
            get;
            set;
        }

        [RdfProperty("http://creativeartefact.org/ontology/includingTerritory")]
        public HashSet<int> IncludingTerritory
        {
            get;
            set;
        }

        [RdfProperty("http://creativeartefact.org/ontology/excludingTerritory")]
        public HashSet<int> ExcludingTerritory
        {
            get;
            set;
        }

        /// <summary>
        /// Booleans are written as the lowercase literals "true" or "false" rather than through
        /// bool.ToString.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/sharesChange")]
        public Boolean? SharesChange
        {
            get;
            set;
        }

        /// <summary>
        /// The share is registered with its owner before it is returned, so the owner's collection
        /// holds it even if the caller ignores the return value.
        /// </summary>
        public static CollectionShare Create(OwnershipShare ownershipShare)
        {
            CollectionShare cShare = new CollectionShare(ownershipShare.Display);
            ownershipShare.CollectionShares.Add(cShare);
            return cShare;
        }
    }
}
