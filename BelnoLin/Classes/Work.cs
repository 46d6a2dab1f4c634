/*
 * Central work entity. The constructor gives every collection an empty list and every enum its
 * notSet value, while factories and related classes fill in registrations, titles and right
 * shares. Authors joins distinct author names taken from the right shares, and Display picks a
 * title from WorkTitles, falling back to the base name. Create is the entry point: it refuses
 * blank titles and attaches an original title. WorkRegisteredWithSociety.Create and
 * PublishingContractItem.Create both read Display, so the title order decides the names they
 * build.
 */
using DevFsSparql.RdfCreation;
using BelnoLin.Individuals;
using System;
using System.Collections.Generic;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/Work")]
    [IsIndependentClass]
    [RdfClassImage("pack://application:,,,/BelnoLin;component/Assets/work.png")]
    public class Work : ItemBase
    {
        /// <summary>
        /// Lists with a private setter are only assigned here, so they stay non-null for the life
        /// of the object. Genres has a public setter and can be replaced.
        /// </summary>
        public Work(string title) : base(title)
        {
            AuthorWorkRightShares = new List<AuthorWorkRightShare>();
            Genres = new List<Genre>();
            MusicalWorkDistributionCategory = EnumMusicalWorkDistributionCategory.notSet;
            Recordings = new List<Recording>();
            TextMusicRelationship = EnumTextMusicRelationShip.notSet;
            CompositeType = EnumWorkCompositeType.notSet;
            WorkExcerptType = EnumWorkExcerptType.notSet;
            MusicArrangementType = EnumMusicArrangementType.notSet;
            LyricAdaptationType = EnumLyricAdaptationType.notSet;
            WorkTitles = new List<WorkTitle>();
            PerformingArtists = new List<Artist>();
            WorkRegisteredWithSocieties = new List<WorkRegisteredWithSociety>();
            CompositeComponents = new List<WorkComponent>();
        }

        /// <summary>
        /// WorkRegisteredWithSocieties and Iswc carry IsKey attributes with different key names,
        /// socRegistration and iswc.
        /// </summary>
        [IsKey("socRegistration")]
        [RdfProperty("http://creativeartefact.org/ontology/workRegistration")]
        public List<WorkRegisteredWithSociety> WorkRegisteredWithSocieties { get; private set; }

        [IsKey("iswc")]
        [RdfProperty("http://creativeartefact.org/ontology/iswcNumber")]
        public string Iswc { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasAuthorWorkRightShare")]
        public List<AuthorWorkRightShare> AuthorWorkRightShares { get; private set; }

        /// <summary>
        /// Walks the right shares in order, skips shares without an Author, and keeps each
        /// NameDisplay once, joining the names with ", ". For shares by A, B and A again it builds
        /// "A, B, " and trims this to "A, B". With no authors it returns an empty string.
        /// </summary>
        public string Authors {
            get {
                var authorNameValue = string.Empty;
                var usedNames = new List<string>();
                foreach(var authorWorkRightShare in AuthorWorkRightShares) {
                    if(authorWorkRightShare.Author != null) { 
                        if(!usedNames.Contains(authorWorkRightShare.Author.NameDisplay)) { 
                            authorNameValue += authorWorkRightShare.Author.NameDisplay + ", ";
                            usedNames.Add(authorWorkRightShare.Author.NameDisplay);
                        }
                    }
                }
                // Cuts the trailing separator; the length check keeps an empty result from being
                // sliced.
                if(authorNameValue.Length > 1) { 
                    authorNameValue = authorNameValue.Substring(0, authorNameValue.Length - 2);
                }
                return authorNameValue;
            }
        }

        [RdfProperty("http://creativeartefact.org/ontology/duration")]
        public string Duration { get; set; }

        /// <summary>
        /// Carries no ontology attribute, unlike its neighbours.
        /// </summary>
        public List<Genre> Genres { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/textLanguage")]
        public string TextLanguage { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasMusicalWorkDistributionCategory")]
        public EnumMusicalWorkDistributionCategory MusicalWorkDistributionCategory { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/isRecorded")]
        public List<Recording> Recordings { get; private set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasTextMusicRelationship")]
        public EnumTextMusicRelationShip TextMusicRelationship { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasCompositeType")]
        public EnumWorkCompositeType CompositeType { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/isOriginalWork")]
        public bool? IsOriginalWork { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasExcerptType")]
        public EnumWorkExcerptType WorkExcerptType { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasMusicArrangementType")]
        public EnumMusicArrangementType MusicArrangementType { get; set; }

        [RdfIndividual("http://creativeartefact.org/ontology/hasLyricAdaptionType")]
        public EnumLyricAdaptationType LyricAdaptationType { get; set; }

        /// <summary>
        /// Stored as its own nullable value; nothing here ties it to the number of
        /// CompositeComponents.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/workCompositeComponentCount")]
        public int? CompositeComponentCount { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/dateOfPublicationOfPrintedEdition")]
        public string DateOfPublicationOfPrintedEdition { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/exceptionalClauseGEMA")]
        public bool? ExceptionalClauseGEMA { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/workOpusNumber")]
        public string OpusNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/workCatalogueNumber")]
        public string WorkCatalogueNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasAlternateTitle")]
        public List<WorkTitle> WorkTitles { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasOriginalWork")]
        public Work OriginalWork { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/isExcerptOf")]
        public Work ExcerptOf { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/performedBy")]
        public List<Artist> PerformingArtists { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/usedWork")]
        public List<WorkComponent> CompositeComponents { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/sourceOfOriginalWork")]
        public string SourceOfOriginalWork { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/internalIdentifier")]
        public string InternalID { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/isWorkRecorded")]
        public bool? IsWorkRecorded { get; set; }

        /// <summary>
        /// The first choice is the first title typed OriginalTitle. If there is none, it takes the
        /// first title of any type, and with no titles at all it falls back to the base
        /// NameDisplay.
        /// </summary>
        public override string Display {
            get {
                foreach (var workTitle in WorkTitles) {
                    if (workTitle.WorkTitleType == EnumWorkTitleType.OriginalTitle) {
                        return workTitle.NameDisplay;
                    }
                }
                // Returns on the first element, so this loop only reads WorkTitles[0], and only
                // when the list is not empty.
                foreach (var workTitle in WorkTitles) {
                    return workTitle.NameDisplay;
                }
                return NameDisplay;
            }
        }

        /// <summary>
        /// Returns null for a null, empty or whitespace-only title, so callers must check the
        /// result. Otherwise the work is named after the title, and WorkTitle.Create is asked to
        /// make an OriginalTitle entry for it, which Display prefers.
        /// </summary>
        public static Work Create(string title) {
            if(string.IsNullOrWhiteSpace(title)) {
                return null;
            }
            var work = new Work(title);
            WorkTitle.Create(work, title, EnumWorkTitleType.OriginalTitle);
            return work;
        }
    }
}
