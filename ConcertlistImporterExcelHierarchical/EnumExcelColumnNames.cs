/*
 * Lists the columns of the concert list Excel sheet in fixed positions, and gives each one a
 * readable name through DisplayAttribute.
 */
using System;
using GalsaLin.Attributes;

namespace ConcertlistImporterExcelHierarchical {
    /// <summary>
    /// Values run from 0 to 18 with no gaps, so any int in that range cast to this enum is a named
    /// member.
    /// </summary>
    enum EnumExcelColumnNames {
        [DisplayAttribute("Day of Show")]DayOfShow = 0, 
        [DisplayAttribute("Time of Show")]TimeOfShow = 1, 
        [DisplayAttribute("Name of Show")]NameOfShow = 2,
        [DisplayAttribute("Venue Name")]VenueName = 3,
        [DisplayAttribute("Venue Street")]VenueStreet = 4,
        [DisplayAttribute("Venue Postalcode and City")]VenuePostalcodeCity = 5,
        [DisplayAttribute("Venue Country")]VenueCountry = 6,
        [DisplayAttribute("Organiser Name")]OrganiserName = 7,
        [DisplayAttribute("Organiser Street")]OrganiserStreet = 8,
        [DisplayAttribute("Organiser Postalcode and City")]OrganiserPostalcodeCity = 9,
        /// <summary>
        /// The member name refers to a setlist file, but its display text reads "Name of Setlist".
        /// </summary>
        [DisplayAttribute("Name of Setlist")]SetlistFileName = 10,
        [DisplayAttribute("Show Type")]ShowType = 11,
        [DisplayAttribute("Artist")]ArtistName = 12,
        [DisplayAttribute("Bandleader")]Bandleader = 13,
        [DisplayAttribute("Submission Type")]SubmissionType = 14,
        [DisplayAttribute("Submission Date")]SubmissionDate = 15,
        [DisplayAttribute("Comment")]Comment = 16,
        [DisplayAttribute("Check concert")]CheckConcert = 17,
        [DisplayAttribute("Transaction key")]TransactionKey = 18,
    }
}
