/*
 * Holds the importer's saved settings and moves them between memory and an XML file. The file sits
 * next to the assembly and is named after it. LoadConfiguration falls back to built-in defaults
 * when the file is missing or cannot be read; only the read failure is logged. SaveConfiguration
 * writes the current instance over that file and reports failure through both the log and a false
 * result.
 */
using ConcertlistImporterDefaultGUI.Model;
using GalsaLin.Logging;
using System;
using System.IO;
using System.Xml.Serialization;
using File = System.IO.File;

namespace ConcertlistImporterExcelSimple
{
    public class Configuration
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build instances when
        /// deserializing.
        /// </summary>
        public Configuration()
        {
            
        }
        public static Configuration LoadConfiguration(Log log)
        {
            Configuration conf = null;
            string filename = CreateFilename();

            // A missing file is not an error: nothing is logged and the defaults are returned.
            if (!File.Exists(filename)) return DefaultConfiguration();
            try
            {
                XmlSerializer x = new XmlSerializer(typeof(Configuration));
                using (StreamReader sr = new StreamReader(filename))
                {
                    conf = x.Deserialize(sr) as Configuration;
                }
            }
            catch (Exception ex)
            {
                // The innermost exception's message is logged, and the defaults are returned in
                // place of the file's contents.
                log.Add("Error loading configuartion file [" + filename + "]: " + ex.GetBaseException().Message);
                conf = DefaultConfiguration();
            }

            return conf;
        }

        private static Configuration DefaultConfiguration()
        {
            Configuration config = new Configuration();
            config.ExcelColumnAssignmentConfiguration = config.GetDefaultExcelConfiguration();
            config.ImportRestrictionConfiguration = ImportRestrictionConfiguration.GetDefaultConfiguration();

            return config;
        }

        private ExcelColumnAssignmentConfiguration GetDefaultExcelConfiguration()
        {
            ExcelColumnAssignmentConfiguration ex = new ExcelColumnAssignmentConfiguration();
            ex.Artist = "M";
            ex.Bandleader = "N";
            ex.CheckShow = "Q";
            ex.Comment = "P";
            ex.ConcertlistSheetName = "Concerts";
            ex.EventDate = "A";
            ex.EventName = "D";
            // Rows before 3 on the "Concerts" sheet are taken as not holding data.
            ex.FirstDataRow = 3;
            // While these flags are true, the separate postal-code and city fields stay empty and
            // the combined columns K (organiser) and G (venue) are filled in.
            ex.OneStringOrganiserPostalCodeCity = true;
            ex.OneStringVenuePostalCodeCity = true;
            ex.OrganiserCity = "";
            ex.OrganiserName = "I";
            ex.OrganiserPostalcode = "";
            ex.OrganiserPostalcodeAndCity = "K";
            ex.OrganiserStreet = "J";
            ex.Setlist = "C";
            ex.ShowType = "L";
            ex.SocietyReferenceCode = "O";
            ex.TimeOfShow = "B";
            ex.VenueCity = "";
            ex.VenueCountry = "H";
            ex.VenueName = "E";
            ex.VenuePostalcode = "";
            ex.VenuePostalcodeAndCity = "G";
            ex.VenueStreet = "F";
            return ex;
        }

        public bool SaveConfiguration(Log log)
        {
            string filename = CreateFilename();
            try
            {
                XmlSerializer x = new XmlSerializer(typeof(Configuration));
                // StreamWriter replaces any existing file. If the file cannot be opened or
                // written, the exception is caught, logged, and false is returned.
                using (StreamWriter sr = new StreamWriter(filename))
                {
                    x.Serialize(sr, this);
                }
            }
            catch (Exception ex)
            {
                log.Add("Error writing configuration file [" + filename + "]: " + ex.GetBaseException().Message);
                return false;
            }

            return true;
        }

        private static string CreateFilename()
        {
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetAssembly(typeof(Configuration));
            string directory = System.IO.Path.GetDirectoryName(executingAssembly.Location);
            string assemblyname = executingAssembly.GetName().Name;

            // For an assembly named Foo in directory D, this gives D\Foo.config.xml. The backslash
            // is hard-coded rather than built with Path.Combine.
            return directory + @"\" + assemblyname + @".config.xml";
        }

        /// <summary>
        /// The defaults never set LastMasterPath, so a default configuration leaves it null.
        /// </summary>
        public string                                   LastMasterPath { get; set; }
        public ExcelColumnAssignmentConfiguration       ExcelColumnAssignmentConfiguration { get; set; }
        public ImportRestrictionConfiguration           ImportRestrictionConfiguration { get; set; }
    }
}
