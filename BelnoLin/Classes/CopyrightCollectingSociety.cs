using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// SocietyCode is an int?. A code written with a leading '0', such as "052", is stored as 52,
    /// so any zero padding has to be added again when the code is written out. It is also the key
    /// "socCode", and it stays null when unknown.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/CopyrightCollectingSociety")]
    [IsIndependentClass]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/copyrightcs.png")]
    public class CopyrightCollectingSociety : ItemBase
    {
        /// <summary>
        /// instantiation of the class CopyrightcollectingSociety
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public CopyrightCollectingSociety(string name) : base(name)
        {

        }
        /// <summary>
        /// The unique identifier assigned by CISAC to the copyright collecting society. These codes are issued by CISAC and are intended to be permanent. Although they generally consist of three digits, where appropriate a '0' should always precede a two digit code.
        /// XML-Tag: SocietyCode
        /// </summary>
        /// <value/>
        [RdfProperty("http://creativeartefact.org/ontology/societyCode")]
        [IsKey("socCode")]
        public int? SocietyCode { get; set; }
    }
}
