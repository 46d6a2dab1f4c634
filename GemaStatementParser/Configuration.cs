/*
 * Keeps settings in an XML file beside the assembly. LoadConfiguration reads that file with
 * XmlSerializer and falls back to a new default object when the file is absent or cannot be read.
 * SaveConfiguration writes the current instance back to the same place. Both get the path from
 * CreateFilename, so they agree on the file, and both log errors to the given Log instead of
 * throwing them.
 */
using GalsaLin.Logging;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace GemaStatementParser
{
    /*
    * Configuration object, holds all configuration values that need to persist between sessions.
    * Takes care of reading and writing configuration values
    */
    public class Configuration
    {
        public static Int32 TIS_CODE_GERMANY = 276;

        public static Configuration LoadConfiguration(Log log)
        {
            Configuration cfg = null;

            string fn = CreateFilename();

            // A missing file is not treated as an error, so defaults come back without any log
            // entry.
            if (!File.Exists(fn))
                return DefaultConfiguration();
            else
            {
                try
                {
                    XmlSerializer x = new XmlSerializer(typeof(Configuration));
                    using (StreamReader sr = new StreamReader(fn))
                    {
                        cfg = x.Deserialize(sr) as Configuration;
                    }
                }
                catch (Exception e)
                {
                    // Read and parse errors are logged and then replaced by defaults, so a damaged
                    // file does not stop loading, and the file itself is left as it is.
                    log.Add($"Error loading configuartion file [{fn}]: {e.GetBaseException().Message}", EnumLogLevel.Error, LogMsgType.ReadData);
                    cfg = DefaultConfiguration();
                }

                return cfg;
            }
        }

        private static Configuration DefaultConfiguration()
        {
            return new Configuration();
        }

        public void SaveConfiguration(Log log)
        {
            string fn = CreateFilename();

            try
            {
                XmlSerializer x = new XmlSerializer(typeof(Configuration));

                // StreamWriter overwrites any existing file; if the folder cannot be written, the
                // exception goes to the catch and is only logged.
                using (StreamWriter sw = new StreamWriter(fn))
                {
                    x.Serialize(sw, this);
                }
            }
            catch (Exception e)
            {
                log.Add($"Error writing configuration file [{fn}]: {e.GetBaseException().Message}", EnumLogLevel.Error, LogMsgType.WriteData);
            }
        }

        private static string CreateFilename()
        {
            Assembly asm = Assembly.GetAssembly(typeof(Configuration));
            string path = Path.GetDirectoryName(asm.Location);
            string name = asm.GetName().Name;
            // The name is the assembly folder and assembly name joined with a backslash, so
            // assembly GemaStatementParser in folder X gives X\GemaStatementParser.config.xml.
            return path + "\\" + name + ".config.xml";
        }

        /// <summary>
        /// As a public read/write property it is written to and read from the XML file by the
        /// serializer.
        /// </summary>
        public String LastNAPath { get; set; }
    }
}
