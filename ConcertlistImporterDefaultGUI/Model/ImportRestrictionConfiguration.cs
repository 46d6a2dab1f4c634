/*
 * Holds the import filter, that is whether to ignore cleared entries and an optional date range,
 * and builds a default.
 */
using System;

namespace ConcertlistImporterDefaultGUI.Model
{
    public class ImportRestrictionConfiguration
    {
        public Boolean IgnoreCleared { get; set; }
        public DateTime? From { get; set; }
        public DateTime? Till { get; set; }

        public static ImportRestrictionConfiguration GetDefaultConfiguration()
        {
            ImportRestrictionConfiguration toReturn = new ImportRestrictionConfiguration();

            toReturn.IgnoreCleared = true;
            toReturn.From = DateTime.MinValue;
            // The default range runs from the earliest possible date to the last day of the
            // previous calendar year; because From has a value, the view shows it as a date range.
            toReturn.Till = new DateTime(DateTime.Now.Year - 1, 12, 31);

            return toReturn;
        }
    }
}
