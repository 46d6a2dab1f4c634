/*
 * Declares an independent RDF class for a group of artists. The name passes to ItemBase, and the
 * group's own data is a Members list of MembershipInformation entries, exported through hasMember.
 */
using System.Collections.Generic;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/ArtistGroup")]
    [IsIndependentClass]
    public class ArtistGroup : ItemBase
    {
        public ArtistGroup(string name) : base(name)
        {
            // Starts Members empty so entries can be added at once; the setter is private, so code
            // outside the class never replaces the list.
            Members = new List<MembershipInformation>();
        }

        /// <summary>
        /// XML-Tag: GoverningBody > MembershipList > Membership
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/hasMember")]
        public List<MembershipInformation> Members { get; private set; }
    }
}
