/*
 * Links one Author and one Publisher with the works under contract, with begin and end dates held
 * as strings. Unlike most classes here, it carries no independent or dependent marker attribute.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;

#pragma warning disable 1591

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/PublishingContract")]
    public class PublishingContract : ItemBase
    {
        public PublishingContract(string name) : base(name)
        {
            // ContractedWorks is read-only from outside, so this list starts empty and is filled
            // in place.
            ContractedWorks = new List<Work>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/begin")]
        public string Begin { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/end")]
        public string End { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/contractedAuthor")]
        public Author ContractedAuthor { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/contractedPublisher")]
        public Publisher ContractedPublisher { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/contractedWork")]
        public List<Work> ContractedWorks { get; private set; }
    }
}
