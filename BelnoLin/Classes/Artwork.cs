using System.Collections.Generic;
using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// Artwork is marked as dependent on Release, unlike the independent classes such as Artist.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/Artwork")]
    [IsDependentClass(typeof(Release))]
    public class Artwork : ItemBase
    {

        /// <summary>
        /// instantiation of the class Artwork
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public Artwork(string name) : base(name)
        {
            // Only ArtworkTypes is initialised, as an empty list. It has a public setter, so it
            // can still be replaced with null. IsThumbnail and ImageSize are nullable, so null
            // means "not given", which is different from false or 0.
            ArtworkTypes = new List<EnumArtworkType>();
        }

        /// <summary>
        /// Accessor for the Url property
        /// XML-Tag: Url
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/webResource")]
        public string Url { get; set; }

        /// <summary>
        /// Accessor for the ArtworkTypes property
        /// XML-Tag: ArtworkTypeList > ArtworkType
        /// (Making use of EnumArtworkType)
        /// </summary>
        /// <value></value>
        [RdfIndividual("http://creativeartefact.org/ontology/hasArtworkType")]
        public List<EnumArtworkType> ArtworkTypes { get; set; }

        /// <summary>
        /// Accessor for the boolean value if the picture is a thumbnail
        /// XML-Tag: isThumbnail
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/isThumbnail")]
        public bool? IsThumbnail { get; set; }

        /// <summary>
        /// Accessor for the image size
        /// XML-Tag: ImageSize
        /// </summary>
        /// <value></value>
        [RdfProperty("http://creativeartefact.org/ontology/imageSize")]
        public int? ImageSize { get; set; }
    }
}
