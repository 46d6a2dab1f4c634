using System;
using System.Collections.Generic;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;
using BelnoLin;

namespace BelnoLin.Classes
{
    /// <summary>
    /// Abstract base for author and publisher shares. In the code shown, shares are created only
    /// through the subclasses' Create methods, which add each share to one
    /// WorkRegisteredWithSociety. The three society links are independent, so one share can name a
    /// different society for performing, mechanical and synchronisation rights. Each link stays
    /// null when no society is nominated. The three percentages are double?, so null means "not
    /// declared", which differs from 0. A value such as 33.33 or 100 is stored as given. The
    /// regular expression in the property comments (100, or up to two integer digits with up to
    /// four decimals) is not applied in this class. The rule that shares must add up to one hundred
    /// spans several shares of a work, so it cannot be checked on a single share. For example, two
    /// authors each holding 50 for performing rights satisfy it together.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/OwnershipShare")]
    [IsDependentClass(typeof(WorkRegisteredWithSociety))]
    public abstract class OwnershipShare : ItemBase
    {

        /// <summary>
        /// instantiation of the class OwnershipShare
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public OwnershipShare(string name) : base(name)
        {
			// CollectionShares is a HashSet, so adding the same CollectionShare twice keeps one
			// entry, as decided by CollectionShare's Equals and GetHashCode. It has a public
			// setter and can be replaced or set to null.
			CollectionShares = new HashSet<CollectionShare>();
		}

        /// <summary>
        /// Indicates the society nominated by the original publisher to administer performing rights on their behalf for the ownership share being represented, this being the performing right society to whom the relevant publisher has assigned the right to administer the performing rights in the works in the repertoire in question.
        /// XML-Tag: PerformingRightsSociety
        /// Note: This is where the original publisher nominates a society which will administer the performing right attributable to the ownership share being represented. Under normal circumstances this is also the society to which the original publisher assigns administration of the performing right in the works in their repertoire. In some instances, depending on the methods of administration used by some societies, there may be a discrepancy between the society nominated to administer the ownership share declared in the PerformingRightSociety wrapper, and the society actually administering that same ownership share on behalf of the original publisher. For example, where societies use methods of administration which involve the creation of a sub-publisher this may affect the information represented within the OwnershipShareSub tags. In most cases, where a society uses a sub-publishing model, details of the society with whom the performing right has been assigned are not included in a NWR/RWR file.
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/performanceShareSociety")]
        public CopyrightCollectingSociety PerformanceShareSociety { get; set; }

        /// <summary>
        /// Indicates the society nominated by the original publisher to administer mechanical rights on their behalf for the ownership share being represented, this being the mechanical right society to whom the relevant publisher has assigned the right to administer the mechanical rights in the works in the repertoire in question.
        /// XML-Tag: MechanicalRightsSociety
        /// Note:  This is where the original publisher nominates a society which will administer the mechanical right attributable to the ownership share being represented. Under normal circumstances this is also the society to which the original publisher assigns administration of the mechanical right in the works in their repertoire. In some instances, depending on the methods of administration used by some societies, there may be a discrepancy between the society nominated to administer the ownership share declared in the MechanicalRightsSociety wrapper, and the society actually administering that same ownership share on behalf of the original publisher. For example, where societies use methods of administration which involve the creation of a sub-publisher this may affect the information represented within the OwnershipShareSub tags. In most cases, where a society uses a sub-publishing model, details of the society with whom the mechanical right has been assigned are not included in a NWR/RWR file.
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/mechanicalShareSociety")]
        public CopyrightCollectingSociety MechanicalShareSociety { get; set; }

        /// <summary>
        /// Indicates the society nominated by the original publisher to administer synchronisation and associated rights on their behalf for the ownership share being represented, this being the synchronisation rights society to whom the relevant publisher has assigned the right to administer the synchronisation and associated rights in the works in the repertoire in question.
        /// XML-Tag: SynchronisationRightsSociety
        /// Note:  This is where the original publisher nominates a society which will administer the synchronisation and associated rights attributable to the ownership share being represented. Under most circumstances this is also the society to which the original publisher assigns administration of the synchronisation and associated rights in the works in their repertoire. In some instances, depending on the methods of administration used by some societies, there may be a discrepancy between the society nominated to administer the ownership share declared in the SynchronisationRightsSociety wrapper, and the society actually administering that same ownership share on behalf of the original publisher. For example, where societies use methods of administration which involve the creation of a sub-publisher this may affect the information represented within the OwnershipShareSub tags. In most cases, where a society uses a sub-publishing model, details of the society with whom the synchronisation and associated rights has been assigned are not included in a NWR/RWR file.
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/synchronisationShareSociety")]
        public CopyrightCollectingSociety SynchronisationShareSociety { get; set; }

        /// <summary>
        /// Ownership share percentage for mechanical rights expressed as: the percentage share multiplied by one hundred, to an accuracy of two decimal places.
        /// XML-Tag: OwnershipShare.MechanicalRightPercent
        /// Note: In all instances where an OwnershipShareAuthor or OwnershipSharePublisher Type includes this tag, the sum of all ownership shares declared for the four share types (i.e. Mechanical, Performing, Synchronisation and, where applicable, Print) within each of the PublisherControlledBySociety and PublisherControlledBySocietyNotMember wrapper must equal one hundred, where these shares have been declared for the work concerned.
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        /// RegExp: ^((100(\.00)?)|(\d{1,2}(\.\d{0,4})?))$
        [RdfProperty("http://creativeartefact.org/ontology/ownershipShareMechanical")]
        public double? OwnershipShareMechanical { get; set; }

        /// <summary>
        /// Ownership share percentage for performing rights expressed as: the percentage share multiplied by one hundred, to an accuracy of two decimal places.
        /// XML-Tag: OwnershipShare.PerfRightPercent
        /// Note: In all instances where an OwnershipShareAuthor or OwnershipSharePublisher Type includes this tag, the sum of all ownership shares declared for the four share types (i.e. Mechanical, Performing, Synchronisation and, where applicable, Print) within each of the PublisherControlledBySociety and PublisherControlledBySocietyNotMember wrapper must equal one hundred, where these shares have been declared for the work concerned.
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        /// RegExp: ^((100(\.00)?)|(\d{1,2}(\.\d{0,4})?))$
        [RdfProperty("http://creativeartefact.org/ontology/ownershipSharePerformance")]
        public double? OwnershipSharePerformance { get; set; }

        /// <summary>
        /// Ownership share percentage for synchronisation rights expressed as: the percentage share multiplied by one hundred, to an accuracy of two decimal places.
        /// XML-Tag: OwnershipShare.SyncRightPercent
        /// Note: In all instances where an OwnershipShareAuthor or OwnershipSharePublisher Type includes this tag, the sum of all ownership shares declared for the four share types (i.e. Mechanical, Performing, Synchronisation and, where applicable, Print) within each of the PublisherControlledBySociety and PublisherControlledBySocietyNotMember wrapper must equal one hundred, where these shares have been declared for the work concerned.
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        /// RegExp: ^((100(\.00)?)|(\d{1,2}(\.\d{0,4})?))$
        [RdfProperty("http://creativeartefact.org/ontology/ownershipShareSynchronisation")]
        public double? OwnershipShareSynchronisation { get; set; }

        /// <summary>
        /// Defines the ownership share. Represents an OwnershipShareCollectionShare Type.
        /// XML-Tag: OwnershipShareCollectionShare
        /// </summary>
        /// <value/>
        /// Range: [0..*]
        [RdfProperty("http://creativeartefact.org/ontology/hasCollectionShare")]
        public HashSet<CollectionShare> CollectionShares { get; set; }
        
        /// <summary>
        /// Indicates where an author has reassigned their right to revert the rights on their work(s) to the original publisher in cases where that author is still (or was) under exclusive contract with the original publisher at the time of reversion.
        /// XML-Tag: ReversionaryRightsIndicator
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfProperty("http://creativeartefact.org/ontology/reversionaryRights")]
        public bool? ReversionaryRights { get; set; }
    }
}
