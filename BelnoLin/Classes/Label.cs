using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Label")]
    [IsIndependentClass]
    public class Label : ItemBase
    {
        /// <summary>
        /// LabelCode is a string, so prefixes like "LC-" and alphanumeric codes are kept as
        /// written. It is not marked as a key because label codes are not unique.
        /// </summary>
        public Label(string name) : base(name) { }

        /// <summary>
        /// Label-code as implemented by the record companies (EMI, Universal aso.)
        /// Not expiring. Not unique. More or less pre stored. Alphanumeric or numeric. No leading zeros!
        /// Usually starting with "LC-"
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/labelCode")]
        public string LabelCode { get; set; }
    }
}
