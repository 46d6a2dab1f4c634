using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;
using System.Linq;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/OwnershipSharePublisher")]
    [IsDependentClass(typeof(WorkRegisteredWithSociety))]
    public class OwnershipSharePublisher : OwnershipShare
    {
        /// <summary>
        /// instantiation of the class OwnershipSharePublisher
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public OwnershipSharePublisher(string name)
            : base(name)
        {
            // notSet stands for "no role given". Create always overwrites it with the role passed
            // in.
            PublisherRole = EnumPublisherRole.notSet;
        }

        /// <summary>
        /// Indicates the publisher
        /// XML-Tag: Publisher
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/ofPublisher")]
        public Publisher Publisher { get; set; }

        /// <summary>
        /// Publisher role
        /// XML-Tag: PublisherRole
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfIndividual("http://creativeartefact.org/ontology/hasPublisherRole")]
        public EnumPublisherRole PublisherRole { get; set; }

        /// <summary>
        /// Indicates whether or not the publisher is recognised by the society as accepting responsibility for administering the ownership shares of the writers or original publisher represented in the relevant OwnershipShare Type
        /// XML-Tag: PublisherLeadIndicator
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/leadingPublisher")]
        public bool? LeadingPublisher { get; set; }
        
        /// <summary>
        /// Get or create: returns the existing share of this publisher in this role on the
        /// registration, otherwise creates and adds one. Calling it repeatedly with the same
        /// arguments never adds a duplicate.
        /// </summary>
        public static OwnershipSharePublisher Create(Publisher publisher, EnumPublisherRole role, Work work, WorkRegisteredWithSociety registeredWithSociety)
        {
            // A null publisher or registration returns null instead of throwing. A null work is
            // allowed and only affects the label.
            if (publisher == null || registeredWithSociety == null)
            {
                return null;
            }
            // A share matches only on the same publisher and the same role. The same publisher in
            // another role gets its own share.
            var ownershipShare = registeredWithSociety.OwnershipShares.FirstOrDefault(x => x is OwnershipSharePublisher && (x as OwnershipSharePublisher).Publisher == publisher && (x is OwnershipSharePublisher) && (x as OwnershipSharePublisher).PublisherRole == role) as OwnershipSharePublisher;
            if (ownershipShare != null)
            {
                return ownershipShare;
            }
            // The label is built as Display + " is " + role display + " of " + work display. With
            // a null work it ends in "of ".
            string label = publisher.Display + " is " + GalsaLin.Attributes.DisplayAttribute.GetDisplay(role) + " of " + work?.Display;
            var ownership = new OwnershipSharePublisher(label);
            ownership.PublisherRole = role;
            ownership.Publisher = publisher;
            // The share is added to the registration before being returned. LeadingPublisher, the
            // percentages and the societies are still null.
            registeredWithSociety.OwnershipShares.Add(ownership);
            return ownership;
        }
    }
}
