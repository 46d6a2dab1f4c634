/*
 * Enumerations that tie each choice to an ontology individual. Each member that stands for a real
 * choice carries an RdfIndividualEnumValue attribute with that individual's IRI, and some also
 * carry a Display label for people to read. Every enum except EnumArtworkType ends with a notSet
 * member. Each notSet has the label "not set" and no IRI, so it marks a missing choice that has no
 * RDF individual. Members get implicit numbers from 0 in declaration order, so inserting or
 * reordering members changes the number behind every later member.
 */
using System;
using System.Runtime.CompilerServices;
using VDS.RDF;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Individuals
{
    /// <summary>
    /// Three real relationships plus notSet. Music is 0, so an uninitialised field of this type
    /// reads as Music, not notSet; notSet is 3.
    /// </summary>
    public enum EnumTextMusicRelationShip
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/TextMusicRelationshipMusic")]
        Music,
        /// <summary>
        /// The label adds spaces that the member name cannot hold. Music and Text have no label,
        /// only their IRI.
        /// </summary>
        [DisplayAttribute("Music and Text")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/TextMusicRelationshipMusicAndText")]
        MusicAndText,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/TextMusicRelationshipText")]
        Text,
        /// <summary>
        /// The label "not set" is its only attribute, so this value has no individual to point to.
        /// </summary>
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Every real member here has both a label and an IRI. notSet is the sixth member, so its
    /// number is 5, and default(EnumTypeOfArtist) is SoloEntertainer.
    /// </summary>
    public enum EnumTypeOfArtist
    {
        [DisplayAttribute("Solo Entertainer")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtistTypeSoloEntertainer")]
        SoloEntertainer,
        [DisplayAttribute("Dance Band")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtistTypeDanceBand")]
        DanceBand,
        [DisplayAttribute("Rock Band")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtistTypeRockBand")]
        RockBand,
        [DisplayAttribute("Orchestra")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtistTypeOrchestra")]
        Orchestra,
        [DisplayAttribute("Brass Band")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtistTypeBrassBand")]
        BrassBand,
        [DisplayAttribute("not set")]
        notSet
    }

    /// <summary>
    /// The members are plain sequential values, not bit flags. Composer (2) | Texter (5) gives 7,
    /// which is Translator, so the combined role must be the separate ComposerAndTexter member (6),
    /// which has its own IRI.
    /// </summary>
    public enum EnumAuthorRole
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleAdaptor")]
        Adaptor,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleArranger")]
        Arranger,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleComposer")]
        Composer,
        /// <summary>
        /// Display and DisplayAttribute name the same attribute class, because C# lets the
        /// Attribute suffix be dropped. Both forms appear in this file and mean the same thing.
        /// </summary>
        [Display("Sub Arranger")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleSubArranger")]
        SubArranger,
        [Display("Substitute Texter")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleSubTexter")]
        SubstituteTexter,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleTexter")]
        Texter,
        [Display("Composer and Texter")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleComposerAndTexter")]
        ComposerAndTexter,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleTranslator")]
        Translator,
        [Display("Income Participient")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/AuthorRoleIncomeParticipient")]
        IncomeParticipient,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Three indicators, each with its own IRI, and notSet as 3.
    /// </summary>
    public enum EnumUsaLicenceIndicator
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/UsaLicenceIndicatorASCAP")]
        ASCAP,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/UsaLicenceIndicatorBMI")]
        BMI,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/UsaLicenceIndicatorSESAC")]
        SESAC,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// The labels are short codes, while the member names and IRIs keep the longer form. For
    /// example, GemaU1 shows as "U1" and maps to the individual ending in GemaU1.
    /// </summary>
    public enum EnumCopyrightClearingCategory
    {
        [Display("U1")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CopyrightClearingCategoryGemaU1")]
        GemaU1,
        [Display("U2")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CopyrightClearingCategoryGemaU2")]
        GemaU2,
        [Display("U8")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CopyrightClearingCategoryGemaU8")]
        GemaU8,
        [Display("Ausland AR")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CopyrightClearingCategoryGemaAuslandAR")]
        GemaAuslandAR,
        [Display("Ausland VR")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CopyrightClearingCategoryGemaAuslandVR")]
        GemaAuslandVR,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// The members are not grouped by kind: OriginalGeneral (3) comes after both subpublishing
    /// members. Moving it next to OriginalSpecific would renumber SubpublishingSpecific and
    /// SubpublishingGeneral.
    /// </summary>
    public enum EnumPublisherAgreementType
    {
        [Display("Original Specific")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherAgreementTypeOriginalSpecific")]
        OriginalSpecific,
        [Display("Subpublishing Specific")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherAgreementTypeSubpublishingSpecific")]
        SubpublishingSpecific,
        [Display("Subpublishing General")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherAgreementTypeSubpublishingGeneral")]
        SubpublishingGeneral,
        [Display("Original General")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherAgreementTypeOriginalGeneral")]
        OriginalGeneral,
        [DisplayAttribute("not set")]
        notSet
    }

    /// <summary>
    /// IncomeParticipient also appears in EnumAuthorRole, but the two are separate types with
    /// different IRIs and numbers: 2 here, 8 there. Casting one to the other by number picks a
    /// different member.
    /// </summary>
    public enum EnumPublisherRole
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherRoleAcquirer")]
        Acquirer,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherRoleAdministrator")]
        Administrator,
        [Display("Income Participient")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherRoleIncomeParticipient")]
        IncomeParticipient,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherRoleOriginal")]
        Original,
        [Display("Sub Publisher")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherRoleSub")]
        SubPublisher,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/PublisherRoleSubstituted")]
        Substituted,
        [DisplayAttribute("not set")]
        notSet
    }

    /// <summary>
    /// Four ranks of an act plus notSet (4). MainAct is the default value.
    /// </summary>
    public enum EnumImportanceOfMusicalAct
    {
        [Display("Main Act")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ImportanceOfMusicalActMainAct")]
        MainAct,
        [Display("Support Act")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ImportanceOfMusicalActSupportAct")]
        SupportAct,
        [Display("Sole Act")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ImportanceOfMusicalActSoleAct")]
        SoleAct,
        [Display("Equal Act")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ImportanceOfMusicalActEqualAct")]
        EqualAct,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Eleven title kinds, each with a label and an IRI, so notSet is 11. Several members differ
    /// only in a suffix, such as OriginalTitle and OriginalTitleTranslated, and each maps to its
    /// own individual.
    /// </summary>
    public enum EnumWorkTitleType
    {
        [Display("Alternative Title")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeAlternativeTitle")]
        AlternativeTitle,
        [Display("Extra Search Title")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeExtraSearchTitle")]
        ExtraSearchTitle,
        [Display("First Line Of Text")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeFirstLineOfText")]
        FirstLineOfText,
        [Display("Formal Title")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeFormalTitle")]
        FormalTitle,
        [Display("Incorrect Title")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeIncorrectTitle")]
        IncorrectTitle,
        [Display("Original Title Translated")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeOriginalTitleTranslated")]
        OriginalTitleTranslated,
        [Display("Original Title With National Characters")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeOriginalTitleWithNationalCharacters")]
        OriginalTitleWithNationalCharacters,
        [Display("Alternative Title With National Characters")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeAlternativeTitleWithNationalCharacters")]
        AlternativeTitleWithNationalCharacters,
        [Display("Original Title")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeOriginalTitle")]
        OriginalTitle,
        [Display("Part Title")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypePartTitle")]
        PartTitle,
        [Display("Restricted Title")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkTitleTypeRestrictedTitle")]
        RestrictedTitle,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// These member names start in lower case. The labels supply the capitalised text, and the IRIs
    /// use the capitalised forms, such as CssRoyaltyStatementItemTypeWorkRelated.
    /// </summary>
    public enum EnumCssRoyaltyStatementItemType
    {
        [Display("Work related")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CssRoyaltyStatementItemTypeWorkRelated")]
        workRelated,
        [Display("Segment related")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CssRoyaltyStatementItemTypeSegmentRelated")]
        segmentRelated,
        /// <summary>
        /// The label contains a hyphen, which an identifier cannot, so the member name drops it and
        /// the IRI ends in MZuschlag.
        /// </summary>
        [Display("M-Zuschlag")]
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/CssRoyaltyStatementItemTypeMZuschlag")]
        mZuschlag,
        [DisplayAttribute("not set")]
        notSet
    }

    /// <summary>
    /// No real member here has a label. Each has only its IRI, and notSet (4) keeps the "not set"
    /// label.
    /// </summary>
    public enum EnumMusicalWorkDistributionCategory
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicalWorkDistributionCategoryJazz")]
        Jazz,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicalWorkDistributionCategoryPopular")]
        Poplar,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicalWorkDistributionCategorySerious")]
        Serious,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicalWorkDistributionCategoryUnclassified")]
        Unclassified,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Four real kinds, with notSet as 4. Unspecified has its own IRI, so it is a stated choice
    /// that differs from notSet.
    /// </summary>
    public enum EnumWorkCompositeType
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkCompositeTypeSamples")]
        Samples,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkCompositeTypeMedley")]
        Medley,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkCompositeTypePotpourri")]
        Potpourri,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkCompositeTypeUnspecified")]
        Unspecified,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Only two real kinds. Unspecified (1) maps to an individual, while notSet (2) has no IRI.
    /// </summary>
    public enum EnumWorkExcerptType
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkExcerptTypeMovement")]
        Movement,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/WorkExcerptTypeUnspecified")]
        Unspecified,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Six group types, each with an IRI only, and notSet as 6. Album is the default value.
    /// </summary>
    public enum EnumReleaseGroupType
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseGroupTypeAlbum")]
        Album,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseGroupTypeEp")]
        Ep,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseGroupTypeSingle")]
        Single,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseGroupTypeBroadcast")]
        Broadcast,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseGroupTypeLive")]
        Live,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseGroupTypeOther")]
        Other,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Four medium types with notSet as 4. The member names keep the casing of the IRI suffixes,
    /// such as CD and DVD.
    /// </summary>
    public enum EnumReleaseMediumType
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseMediumTypeCD")]
        CD,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseMediumTypeLP")]
        LP,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseMediumTypeDigital")]
        Digital,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ReleaseMediumTypeDVD")]
        DVD,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// This is the one enum with no notSet member. A default or uninitialised value reads as Front
    /// (0), and every member maps to an IRI, so no value here means "no choice made".
    /// </summary>
    public enum EnumArtworkType
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeFront")]
        Front,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeBack")]
        Back,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeBooklet")]
        Booklet,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeLiner")]
        Liner,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeMedium")]
        Medium,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeObi")]
        Obi,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypePoster")]
        Poster,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeSpine")]
        Spine,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeSticker")]
        Sticker,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeTray")]
        Tray,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/ArtworkTypeTrack")]
        Track
    }

    /// <summary>
    /// None (2) is a real choice with its own IRI, unlike notSet (8), which has none. The IRIs use
    /// the form LyricAdaptionType while the enum name says Adaptation, so text built from the enum
    /// name does not match them.
    /// </summary>
    public enum EnumLyricAdaptationType
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeNew")]
        New,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeModification")]
        Modification,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeNone")]
        None,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeOriginal")]
        Original,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeReplacement")]
        Replacement,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeAddition")]
        Addition,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeUnspecified")]
        Unspecified,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/LyricAdaptionTypeTranslation")]
        Translation,
        [DisplayAttribute("not set")]
        notSet,
    }

    /// <summary>
    /// Several member names repeat those in EnumLyricAdaptationType, but their numbers differ. New
    /// is 0 in both, while Addition is 2 here and 5 there, and Original is 4 here and 3 there.
    /// Converting between the two types by number therefore maps to the wrong member.
    /// </summary>
    public enum EnumMusicArrangementType
    {
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicArrangementTypeNew")]
        New,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicArrangementTypeArrangement")]
        Arrangement,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicArrangementTypeAddition")]
        Addition,
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicArrangementTypeUnspecified")]
        Unspecified,
        /// <summary>
        /// Original is the last real member, so notSet follows it as 5.
        /// </summary>
        [RdfIndividualEnumValue("http://creativeartefact.org/ontology/MusicArrangementTypeOriginal")]
        Original,
        [DisplayAttribute("not set")]
        notSet,
    }
}
