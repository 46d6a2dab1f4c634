/*
 * Models one publishing contract item as an ontology-mapped object, where each property carries
 * the IRI it is tied to. The two Create factories build an item named after a work and hook it
 * either under a parent item or under an author's right share. Items can nest through
 * SubPublishingContractItems, forming a tree of sub-contracts.
 */
using DevFsSparql.RdfCreation;
using BelnoLin.Individuals;
using System.Collections.Generic;

namespace BelnoLin.Classes {
    [RdfClass("http://creativeartefact.org/ontology/PublishingContractItem")]
    [IsDependentClass(typeof(AuthorWorkRightShare))]
    public class PublishingContractItem : ItemBase{
        /// <summary>
        /// Enum-typed fields start at notSet and both lists start empty, so callers can add to the
        /// lists without null checks. PublisherRole is not set here and keeps its enum default.
        /// </summary>
        public PublishingContractItem(string name) : base(name){
            UsaLicenceIndicator = EnumUsaLicenceIndicator.notSet;
            SubPublishingContractItems = new List<PublishingContractItem>();
            TerritoryOfControls = new List<TerritoryOfControl>();
            PublisherAgreementType = EnumPublisherAgreementType.notSet;
        }

        [RdfProperty("http://creativeartefact.org/ontology/hasPublisher")]
        public Publisher Publisher { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasPublisherRole")]
        public EnumPublisherRole PublisherRole { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/subPublishingContractItems")]
        public List<PublishingContractItem> SubPublishingContractItems { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/forTerritoryOfControl")]
        public List<TerritoryOfControl> TerritoryOfControls { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/agreementNumberByPublisher")]
        public string AgreementNumberByPublisher { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/agreementNumberBySociety")]
        public string AgreementNumberBySociety { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/publisherAgreementType")]
        public EnumPublisherAgreementType PublisherAgreementType { get; set; }

        /// <summary>
        /// ReversionaryRights and FirstRecordingRefusal are nullable, so null leaves them unset,
        /// which is distinct from an explicit false.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/reversionaryRights")]
        public bool? ReversionaryRights { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/firstRecordingRefusal")]
        public bool? FirstRecordingRefusal { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/internationalStandardAgreementCode")]
        public string InternationalStandardAgreementCode { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasUsaLicenceIndicator")]
        public EnumUsaLicenceIndicator UsaLicenceIndicator { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/publisherWorkNumber")]
        public string PublisherWorkNumber { get; set; }

        /// <summary>
        /// Builds an item named after the work's Display, e.g. "Publishing contract for work Song",
        /// and appends it to the parent's sub-items. With a null parent the item is returned
        /// unattached. relatedWork must not be null, since its Display is read.
        /// </summary>
        public static PublishingContractItem Create(Publisher publisher, PublishingContractItem parentPublishingContractItem, Work relatedWork){
            var publishingContractItem = new PublishingContractItem("Publishing contract for work " + relatedWork.Display) { Publisher = publisher };
            parentPublishingContractItem?.SubPublishingContractItems.Add(publishingContractItem);
            return publishingContractItem;
        }

        /// <summary>
        /// Uses the same naming as the other overload, but appends the new item to the right
        /// share's PublishersRepresentAuthor list instead. A null share leaves the item unattached.
        /// </summary>
        public static PublishingContractItem Create(Publisher publisher, AuthorWorkRightShare authorWorkRightShare, Work relatedWork) {
            var publishingContractItem = new PublishingContractItem("Publishing contract for work " + relatedWork.Display) { Publisher = publisher };
            authorWorkRightShare?.PublishersRepresentAuthor.Add(publishingContractItem);
            return publishingContractItem;
        }
    }
}
