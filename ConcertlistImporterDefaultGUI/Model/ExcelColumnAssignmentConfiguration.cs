/*
 * Holds the settings for reading a worksheet: where each optional field comes from, given as a
 * string, plus the sheet name, the first data row and two flags for combined postal code and city.
 * It is a plain property bag with no validation, so any string may be null and FirstDataRow stays
 * 0 until it is set.
 */
using System;

namespace ConcertlistImporterDefaultGUI.Model
{
    public class ExcelColumnAssignmentConfiguration
    {
        #region Optional entries

        public String Artist { get; set; }
        public String Bandleader { get; set; }
        public String CheckShow { get; set; }
        public String Comment { get; set; }
        public String EventDate { get; set; }
        public String EventName { get; set; }
        public String OrganiserCity { get; set; }
        public String OrganiserName { get; set; }
        public String OrganiserPostalcode { get; set; }
        /// <summary>
        /// Venue and organiser each have separate postal code and city entries as well as a
        /// combined one, so both forms can be configured side by side.
        /// </summary>
        public String OrganiserPostalcodeAndCity { get; set; }
        public String OrganiserStreet { get; set; }
        public String Setlist { get; set; }
        public String ShowType { get; set; }
        public String SocietyReferenceCode { get; set; }
        public String TimeOfShow { get; set; }
        public String VenueCity { get; set; }
        public String VenueCountry { get; set; }
        public String VenueName { get; set; }
        public String VenuePostalcode { get; set; }
        public String VenuePostalcodeAndCity { get; set; }
        public String VenueStreet { get; set; }
        
        #endregion

        #region mandatory entries

        /// <summary>
        /// These two flags sit beside the combined postal code and city entries for venue and
        /// organiser.
        /// </summary>
        public Boolean OneStringVenuePostalCodeCity
        { get; set; }
        public Boolean OneStringOrganiserPostalCodeCity
        { get; set; }
        public string ConcertlistSheetName { get; set; }
        public Int32 FirstDataRow { get; set; }
        #endregion
    }

}
