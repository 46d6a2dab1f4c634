using System;
using System.Collections.Generic;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// Display is overridden below. OwnershipShareAuthor.Create builds share labels from it, so
    /// changing Display changes the labels of shares created afterwards.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/Author")]
    [IsIndependentClass]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/author.png")]
    public class Author : ItemBase
    {

        /// <summary>
        /// instantiation of the class Author
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public Author(string name) : base(name)
        {
            // Both lists start empty and have private setters, so they are never null. The scalar
            // fields stay null until set, even LastName, whose documented range is [1..1].
            IpiNameNumbers = new List<string>();
            SocietyMemberships = new List<SocietyMembership>();
        }

        /// <summary>
        /// The IPI Base Number is the unique code a person is identified by in the database of the IPI (Interested Party Index), which is a worldwide database of interested parties (e.g. authors, performers or publishers) in musical works.
        /// XML-Tag: IPIBaseNumber
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/ipiBaseNumber")]
        public string IpiBaseNumber { get; set; }

        /// <summary>
        /// List of IPI name numbers assigned to an author by a collecting society. The IPI name number is a number assigned by an individual collecting society to one of its constituents. The number identifies the person concerned within the management system of the collecting society.
        /// XML-Tag: IPINameNumberList > IPINameNumber
        /// </summary>
        /// <value/>
        /// Range: [0..*]
        [RdfProperty("http://creativeartefact.org/ontology/ipiNameNumber")]
        public List<string> IpiNameNumbers { get; private set; }

        /// <summary>
        /// A number (without /I, W/ etc) assigned to an author  by the tax authority for taxation purposes in the country in which the author resides for taxation purposes. It identifies the author by his entry in the national register of taxation purposes.
        /// XML-Tag: TaxCode
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/taxID")]
        public string TaxID { get; set; }

        /// <summary>
        /// Defines the individual society memberships for the author or publisher. This includes details of the territory of validity of the membership and an indication of whether the membership relates to all rights or a specific right only.
        /// XML-Tag: SocietyMembership
        /// </summary>
        /// <value/>
        /// Range: [0..*]
        [RdfProperty("http://creativeartefact.org/ontology/hasSocietyMembership")]
        public List<SocietyMembership> SocietyMemberships { get; private set; }

        /// <summary>
        /// Author's last name
        /// XML-Tag: Author.LastName
        /// </summary>
        /// <value/>
        /// Range: [1..1]
        [RdfProperty("http://creativeartefact.org/ontology/lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Author's first name
        /// XML-Tag: Author.FirstName
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/firstName")]
        public string FirstName { get; set; }

        /// <summary>
        /// An internal designation
        /// XML-Tag: InternalID
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/internalIdentifier")]
        public string InternalIdentifier { get; set; }

        /// <summary>
        /// Personal Residence Number
        /// XML-Tag: PersonalResidenceNumber
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/personalResidenceNumber")]
        public int? PersonalResidenceNumber { get; set; }

        /// <summary>
        /// The address of the author
        /// XML-Tag: Address
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/hasAddress")]
        public Address Address { get; set; }

        /// <summary>
        /// Display prefers the person's names over the label. It returns "First Last" when both
        /// names are present and only one name when the other is missing. It falls back to
        /// NameDisplay when both are missing.
        /// </summary>
        public override string Display
        {
            get {
                // Null, empty and whitespace-only names all count as missing. For example,
                // FirstName "   " with LastName "   " returns NameDisplay.
                if (string.IsNullOrWhiteSpace(FirstName) && string.IsNullOrWhiteSpace(LastName))
                {
                    return NameDisplay;
                }
                // Example: FirstName null and LastName "Lee" returns "Lee".
                if (string.IsNullOrWhiteSpace(FirstName))
                {
                    return LastName;
                }
                if (string.IsNullOrWhiteSpace(LastName))
                {
                    return FirstName;
                }
                // The names are joined with one space and are not trimmed. FirstName "Ann " with
                // LastName "Lee" gives "Ann  Lee".
                return FirstName + " " + LastName;
            }
        }
    }
}
