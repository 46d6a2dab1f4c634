/*
 * Holds a music publisher entity with society memberships, an IPI base number and name numbers,
 * tax and internal identifiers, and the work right shares it owns. The three collections are
 * created in the constructor with private setters, so callers fill them in place.
 * SocietyMembership names Publisher as one of the classes it depends on.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;

#pragma warning disable 1591

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Publisher")]
    [IsIndependentClass]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/publisher.png")]
    public class Publisher : ItemBase
    {
        public Publisher(string name) : base(name)
        {
            SocietyMemberships = new List<SocietyMembership>();
            // A publisher can hold several IPI name numbers here but only one base number.
            IpiNameNumbers = new List<string>();
            OwnsWorkRightShares = new List<PublishingContractItem>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/hasSocietyMembership")]
        public List<SocietyMembership> SocietyMemberships { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/ipiBaseNumber")]
        public string IpiBaseNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/ipiNameNumber")]
        public List<string> IpiNameNumbers { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/ownsPublisherWorkRightShare")]
        public List<PublishingContractItem> OwnsWorkRightShares { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/taxID")]
        public string TaxID { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/internalIdentifier")]
        public string InternalID { get; set; }
    }
}
