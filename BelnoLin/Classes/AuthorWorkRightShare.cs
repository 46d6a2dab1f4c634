using System.Collections.Generic;
using System.Linq;
using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// The AuthorWorkRightShare data structure defines information about rights held by authors. The data structure is only used in conjunction with the Work and can only be linked to the Author data structure.
    /// 
    /// Mutually exclusive options
    /// Choice A
    /// 1.Author
    /// 2.PublisherContractNumber
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/AuthorWorkRightShare")]
    [IsDependentClass(typeof(Work))]
    public class AuthorWorkRightShare : ItemBase
    {

        /// <summary>
        /// instantiation of the class AuthorWorkRightShare
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public AuthorWorkRightShare(string name) : base(name)
        {
            // IsEmpty treats an enum value named notSet as empty, so an unset indicator is ignored
            // when items are compared.
            UsaLicenceIndicator = EnumUsaLicenceIndicator.notSet;
            // The set has a private setter and starts non-null, so PublishingContractItem.Create
            // can add to it without a null check.
            PublishersRepresentAuthor = new HashSet<PublishingContractItem>();
        }

        /// <summary>
        /// A reference to the author holding the rights stated in this data structure.
        /// XML-Tag: Author
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/authorWorkRightShareHolder")]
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
        /// Indicates which publishers currently represent the author in which territories together with the territories in which they represent the author. If the publisher represents the author territorially this wrapper will be used to depict the publishers; their publishing contractand their territory
        /// XML-Tag: PublisherControlledBySocietyNotMember
        /// </summary>
        /// <value/>
        /// Range: [0..*]
        [RdfProperty("http://creativeartefact.org/ontology/hasPublishingContract")]
        public HashSet<PublishingContractItem> PublishersRepresentAuthor { get; private set; }

        /// <summary>
        /// Indicates where an author has reassigned their right to revert the rights on their work(s) to the publisher in cases where that author is still (or was) under exclusive contract at the time of reversion
        /// XML-Tag: ReversionaryRightsIndicator
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/reversionaryRights")]
        public bool? ReversionaryRights { get; set; }

        /// <summary>
        /// Indicates that the author has assigned their right of first refusal (first recording of the work) in respect of the work concerned to a publisher.
        /// Note: Indicates that publisher is the nominated first recorder of the work in question
        /// XML-Tag: FirstRecordingRefusalIndicator
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/firstRecordingRefusal")]
        public bool? FirstRecordingRefusal { get; set; }

        /// <summary>
        /// Indicates whether the work referenced in this data structure is work made for hire.
        /// XML-Tag: WorkForHireIndicator
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/workForHire")]
        public bool? WorkForHire { get; set; }

        /// <summary>
        /// Indicates whether the author identifled in this data structure conveys the right to license mechanical rights in the USA.
        /// XML-Tag: USALicence
        /// Note: Under the US Copyright Act, the function of issuing compulsory mechanical licences is vested exclusively in the writing author(s) of the composition. It is therefore possible that there may be more than one author identified in the USA with s regulated withdrawal right on a work, where these authors are also identified in this RightShare data structure as being the writing author of that work.
        /// Where more than one author has this right, the Master must provide an administration solution of some description.
        /// The PublisherControlledBySociety and PublisherControlledBySocietyNotMember data structures should be used to indicate which publisher is ultimately permitted to administer those rights held by the author. Where the US Licence is held by writer authors, only publishers with the sub-publisher role may administer these rights.
        /// Caution: Where more than one publisher is identified with md-80-1 in a NotMember data structure (indicating they have the right to administer the rights), the parties should agree between themselves which of the publishers is responsible for issuing the US licence for mechanical rights under the US Copyright Act.
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfIndividual("http://creativeartefact.org/ontology/hasUsaLicenceIndicator")]
        public EnumUsaLicenceIndicator UsaLicenceIndicator { get; set; }

        /// <summary>
        /// Author's percentage share in the copyright representation.
        /// Where no percentage share information is present, this case will be treated as an empty set
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        /// RegExp: ^(100|100\.0|100\.00|((\d{1,2})(\.\d{0,4})?))$
        [RdfProperty("http://creativeartefact.org/ontology/authorShare")]
        public double? AuthorShare { get; set; }

        /// <summary>
        /// Returns null when author or work is null. Otherwise a share with the same author and
        /// role, matched with ==, is reused, so repeated calls give one share per author and role
        /// pairing.
        /// </summary>
        public static AuthorWorkRightShare Create(Author author, EnumAuthorRole role, Work work)
        {
            if (author == null || work == null)
            {
                return null;
            }

            // Adding the new share to work.AuthorWorkRightShares below is what lets this lookup
            // find it on the next call.
            var rightShare = work.AuthorWorkRightShares.FirstOrDefault(x => x.Author == author && x.AuthorRole == role);
            if (rightShare != null)
            {
                return rightShare;
            }

            // The label becomes the first rdfs:label, for example "A is composer of W", depending
            // on the display text of the role.
            string label = author.Display + " is " + GalsaLin.Attributes.DisplayAttribute.GetDisplay(role) + " of " + work.Display;
            var authorWorkRightShare = new AuthorWorkRightShare(label);
            authorWorkRightShare.AuthorRole = role;
            authorWorkRightShare.Author = author;
            work.AuthorWorkRightShares.Add(authorWorkRightShare);
            return authorWorkRightShare;
        }
        
        /// <summary>
        /// Creates a right share for an author as writer of a work
        /// </summary>
        /// <param name="author"></param>
        /// <param name="work"></param>
        /// <returns></returns>
        public static AuthorWorkRightShare Create(Author author, Work work)
        {
            // There is no null guard here, so work must not be null. The match ignores AuthorRole,
            // so this can return a share created by the other overload with any role.
            var rightShare = work.AuthorWorkRightShares.FirstOrDefault(x => x.Author == author);
            if (rightShare != null)
            {
                return rightShare;
            }

            // A new share keeps the default AuthorRole, because only the author is set.
            string label = author.Display + " is writer of " + work.Display;
            var authorWorkRightShare = new AuthorWorkRightShare(label);
            authorWorkRightShare.Author = author;
            work.AuthorWorkRightShares.Add(authorWorkRightShare);
            return authorWorkRightShare;
        }
    }
}
