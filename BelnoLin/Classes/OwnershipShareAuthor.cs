using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;
using System.Linq;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/OwnershipShareAuthor")]
    [IsDependentClass(typeof(WorkRegisteredWithSociety))]
    public class OwnershipShareAuthor : OwnershipShare
    {

        /// <summary>
        /// instantiation of the class OwnershipShareAuthor
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public OwnershipShareAuthor(string name) : base(name)
        {
            // notSet stands for "no role given". Create always overwrites it with the role passed
            // in.
            AuthorRole = EnumAuthorRole.notSet;
        }

        /// <summary>
        /// Indicates the author
        /// XML-Tag: Author
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/ofAuthor")]
        public Author Author { get; set; }

        /// <summary>
        /// Author role
        /// XML-Tag: AuthorRole
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfIndividual("http://creativeartefact.org/ontology/hasAuthorRole")]
        public EnumAuthorRole AuthorRole { get; set; }

        /// <summary>
        /// Links the ownership share to a publishing contract item (if known).
        /// XML-Tag: PublisherContractNumber
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/hasPublishingContractItem")]
        public PublishingContractItem PublishingContractItem { get; set; }

        /// <summary>
        /// Get or create: returns the existing share of this author in this role on the
        /// registration, otherwise creates and adds one. Calling it twice with the same arguments
        /// never adds a second share.
        /// </summary>
        public static OwnershipShareAuthor Create(Author author, EnumAuthorRole role, Work work, WorkRegisteredWithSociety registeredWithSociety)
        {
            // A null author or registration returns null instead of throwing. A null work is
            // allowed and only affects the label.
            if (registeredWithSociety == null || author == null)
            {
                return null;
            }
            // A share matches only on the same author and the same role. The same author in
            // another role gets a separate share.
            var ownershipShare = registeredWithSociety.OwnershipShares.FirstOrDefault(x => x is OwnershipShareAuthor && (x as OwnershipShareAuthor).Author == author && (x is OwnershipShareAuthor) && (x as OwnershipShareAuthor).AuthorRole == role) as OwnershipShareAuthor;
            if (ownershipShare != null)
            {
                return ownershipShare;
            }
            // The label has the form Display + " is " + role display + " of " + work display. With
            // a null work it ends in "of ".
            string label = author.Display + " is " + GalsaLin.Attributes.DisplayAttribute.GetDisplay(role) + " of " + work?.Display;
            var ownership = new OwnershipShareAuthor(label);
            ownership.AuthorRole = role;
            ownership.Author = author;
            // The registration's OwnershipShares list holds the new share. Its percentages,
            // societies and contract item are still null.
            registeredWithSociety.OwnershipShares.Add(ownership);
            return ownership;
        }
    }
}
