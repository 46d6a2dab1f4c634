/*
 * Holds the importer's settings and persists them as XML in a file next to the assembly.
 * LoadConfiguration deserialises that file. It falls back to built-in defaults when the file is
 * missing or cannot be read. SaveConfiguration serialises the current instance to the same path,
 * which CreateFilename builds from the assembly's location and name. Failures are written to the
 * supplied log rather than thrown.
 */
using ConcertlistImporterDefaultGUI.Model;
using GalsaLin.Logging;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace ConcertlistImporterExcelHierarchical
{
    public class Configuration
    {
        public string LastMasterPath { get; set; }

        public ExcelColumnAssignmentConfiguration ExcelColumnAssignmentConfiguration { get; set; }
        public ImportRestrictionConfiguration ImportRestrictionConfiguration { get; set; }


        public string NameOfSetlistFolder { get; set; }

        public static Configuration LoadConfiguration(Log log)
        {
            Configuration result = null;
            string filename = CreateFilename();
            // A missing file is not treated as an error: defaults are returned and nothing is
            // logged.
            if (!File.Exists(filename))
                return DefaultConfiguration();

            try {
                XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
                using (StreamReader reader = new StreamReader(filename)) {
                    result = serializer.Deserialize(reader) as Configuration;
                }
            } catch (Exception ex) {
                // Any exception, such as malformed XML, is logged with its innermost message and
                // replaced by the defaults, so callers get a usable object.
                log.Add("Error loading configuartion file [" + filename + "]: " + ex.GetBaseException().Message);
                result = DefaultConfiguration();
            }

            return result;
        }


        /// <summary>
        /// Used when no file exists or loading fails; the defaults are not written to disk here.
        /// </summary>
        private static Configuration DefaultConfiguration()
        {
            Configuration result = new Configuration();

            result.NameOfSetlistFolder = @"csv";

            result.ExcelColumnAssignmentConfiguration = result.GetDefaultExcelConfiguration();
            result.ImportRestrictionConfiguration = ImportRestrictionConfiguration.GetDefaultConfiguration();

            return result;
        }

        

        /// <summary>
        /// Each field maps to a spreadsheet column letter. For organiser and venue, postal code and
        /// city come from one combined column (K and G) with the OneString flags set. The separate
        /// postal code and city columns are left as empty strings.
        /// </summary>
        public ExcelColumnAssignmentConfiguration GetDefaultExcelConfiguration()
        {
            ExcelColumnAssignmentConfiguration result = new ExcelColumnAssignmentConfiguration();

            result.Artist = "M";
            result.Bandleader = "N";
            result.CheckShow = "";
            result.Comment = "P";
            result.ConcertlistSheetName = "Concerts";
            result.EventDate = "A";
            result.EventName = "D";
            result.FirstDataRow = 3;
            result.OneStringOrganiserPostalCodeCity = true;
            result.OneStringVenuePostalCodeCity = true;
            result.OrganiserCity = "";
            result.OrganiserName = "I";
            result.OrganiserPostalcode = "";
            result.OrganiserPostalcodeAndCity = "K";
            result.OrganiserStreet = "J";
            result.Setlist = "C";
            result.ShowType = "L";
            result.SocietyReferenceCode = "O";
            result.TimeOfShow = "B";
            result.VenueCity = "";
            result.VenueCountry = "H";
            result.VenueName = "E";
            result.VenuePostalcode = "";
            result.VenuePostalcodeAndCity = "G";
            result.VenueStreet = "F";

            return result;
        }

        /// <summary>
        /// Overwrites any existing file. Write errors are logged and reported as false instead of
        /// being thrown.
        /// </summary>
        public bool SaveConfiguration(Log log)
        {
            string filename = CreateFilename();
            try {
                XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
                using (StreamWriter writer = new StreamWriter(filename)) {
                    serializer.Serialize(writer, this);
                }
            } catch (Exception ex) {
                log.Add("Error writing configuration file [" + filename + "]: " + ex.GetBaseException().Message);
                return false;
            }
            return true;
        }

        private static string CreateFilename()
        {
            Assembly a = Assembly.GetAssembly(typeof(Configuration));
            string path = Path.GetDirectoryName(a.Location);
            string assemblyname = a.GetName().Name;
            // Example: an assembly named ConcertlistImporterExcelHierarchical loaded from
            // C:\Plugins gives C:\Plugins\ConcertlistImporterExcelHierarchical.config.xml; the
            // separator is a hard-coded backslash.
            return path + @"\" + assemblyname + ".config.xml";
        }
    }
}
