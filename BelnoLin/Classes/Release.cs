/*
 * Holds a release entity: its media, barcode, catalog and external identifiers, label and artwork.
 * Display overrides the base text to append the distinct medium formats found in ReleaseMedia, so
 * a listing shows both the name and the formats. ReleaseGroup collects releases, and Recording
 * searches their media for tracks that point to it.
 */
using System.Collections.Generic;
using GalsaLin.Extensions;
using DevFsSparql.RdfCreation;

#pragma warning disable 1591

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Release")]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/release.png")]
    [IsIndependentClass]
    public class Release : ItemBase
    {
        public Release(string title) : base(title)
        {
            ReleaseMedia = new List<ReleaseMedium>();
            // Artwork has a public setter, unlike ReleaseMedia, so it can be replaced or set to
            // null after construction.
            Artwork = new List<Artwork>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/containsReleaseMedium")]
        public List<ReleaseMedium> ReleaseMedia { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/barcode")]
        public string Barcode { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/catalogNumber")]
        public string CatalogNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/associatedLabel")]
        public Label Label { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/releaseDate")]
        public string ReleaseDate { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/musicBrainzId")]
        public string MusicBrainzId { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/asin")]
        public string Asin { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/packaging")]
        public string Packaging { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/languageOfTracklist")]
        public string LanguageOfTracklist { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/scriptOfTracklist")]
        public string ScriptOfTracklist { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/releaseCountry")]
        public string ReleaseCountry { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasArtwork")]
        public List<Artwork> Artwork { get; set; }

        public override string Display
        {
            get 
            {
                // A set, so a format shared by several media, such as two discs of the same type,
                // is listed once.
                var mediumTypes = new HashSet<BelnoLin.Individuals.EnumReleaseMediumType>();
                foreach( var medium in ReleaseMedia )
                {
                    if (!mediumTypes.Contains(medium.ReleaseMediumType))
                        mediumTypes.Add(medium.ReleaseMediumType);
                }

                // Each distinct type is appended followed by a comma and a space; for example, one
                // medium left at notSet gives "notSet, ". The text then passes through Shorten(2)
                // before display.
                string types = string.Empty;
                foreach( var type in mediumTypes)
                {
                    types += type.ToString()+", ";
                }

                // The string is empty only when ReleaseMedia is empty, because every medium adds
                // at least a separator. A release whose media are all notSet therefore shows
                // notSet rather than unknown format.
                if (string.IsNullOrWhiteSpace(types))
                    return this.NameDisplay + " (unknown format)";

                return this.NameDisplay + " (" + types.Shorten(2) + ")";
            }

        }
    }
}
