using System;
using DevFsSparql.RdfCreation;

#pragma warning disable 1591

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/SocietyMembership")]
    [IsDependentClass(typeof(Publisher), typeof(Author))]
    public class SocietyMembership : ItemBase
    {
        public SocietyMembership(string name) : base(name)
        {
        }

        /// <summary>
        /// The society and the membership number share the key group socKey; only the society also
        /// carries MustBeEqualForListItemComparing.
        /// </summary>
        [MustBeEqualForListItemComparing]
        [IsKey("socKey")]
        [RdfProperty("http://creativeartefact.org/ontology/inCopyrightCollectionSociety")]
        public CopyrightCollectingSociety CopyrightCollectionSociety { get; set; }

        [IsKey("socKey")]
        [RdfProperty("http://creativeartefact.org/ontology/copyrightCollectionSocietyMembershipNumber")]
        public string MembershipNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/registrationDate")]
        public DateTime? RegistrationDate { get; set; }
    }
}
