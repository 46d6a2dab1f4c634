/*
 * Holds a postal address as four string properties, each mapped by RdfProperty to an ontology IRI,
 * so Write2Rdf can type the instance by its RdfClass IRI and write each value as a plain literal
 * triple.
 */
using DevFsSparql.RdfCreation;
using System;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Address")]
    public class Address : ItemBase
    {
        /// <summary>
        /// The name is passed unchanged to ItemBase; the address fields start null and are set
        /// afterwards.
        /// </summary>
        public Address(String name) : base(name)
        {

        }

        [RdfProperty("http://creativeartefact.org/ontology/city")]
        public String City
        {
            get;
            set;
        }

        [RdfProperty("http://creativeartefact.org/ontology/postalcode")]
        public String Postalcode
        {
            get;
            set;
        }

        [RdfProperty("http://creativeartefact.org/ontology/street")]
        public String Street
        {
            get;
            set;
        }

        [RdfProperty("http://creativeartefact.org/ontology/country")]
        public String Country
        {
            get;
            set;
        }

    }
}
