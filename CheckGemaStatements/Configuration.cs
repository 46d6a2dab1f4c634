/*
 * Holds the checker's user settings and persists them as XML via XmlSerializer in a per-user
 * folder under local application data. LoadConfiguration prefers that standard file over the
 * filename it is given. It falls back to DefaultConfiguration when no file exists or reading
 * throws, and it refills an empty country or don't-report set with built-in entries. Update copies
 * the user's choices from a ConfigurationResultSet into this instance, and SaveConfiguration
 * writes it back to the standard path.
 */
namespace CheckGemaStatements
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Serialization;

    using CheckGemaStatementsLib;
    using CheckGemaStatementsLib.Models.Enums;

    using CheckGemaStatements.Views;

    using GalsaLin.Logging;

    public class Configuration
    {
        /// <summary>
        /// XmlSerializer creates instances through this parameterless constructor, so the sets
        /// start empty rather than null. CheckMode starts as CheckAll here, while
        /// DefaultConfiguration sets notSet.
        /// </summary>
        public Configuration()
        {
            this.AdministeredPublishers = new HashSet<string>();
            this.AdministeredAuthors = new HashSet<string>();
            this.Countries2Check = new HashSet<string>();
            this.DontReportStrings = new HashSet<string>();

            this.CheckMode = CheckMode.CheckAll;
        }

        /// <summary>
        /// These sets use the default comparer, so their own membership checks are case-sensitive.
        /// Update adds to them only after a case-insensitive LINQ Contains check.
        /// </summary>
        public HashSet<string> AdministeredPublishers { get; set; }
        public HashSet<string> AdministeredAuthors { get; set; }

        public CheckMode CheckMode { get; set; }

        public string MemberName { get; set; }

        public string GemaMembershipNumber { get; set; }

        public string GemaUserId { get; set; }

        public bool ArtistFilterOk { get; set; }

        public bool ArtistFilterMatchRequired { get; set; }

        public bool ArtistFilterReady2Complain { get; set; }

        public bool ArtistFilterComplainCreated { get; set; }

        public HashSet<string> Countries2Check { get; set; }

        public HashSet<string> DontReportStrings { get; set; }

        public DateTime? MaxCheckDate { get; set; }

        public static Configuration LoadConfiguration(string filename, Log log)
        {
            Configuration result = null;

            // try to load the "appdata" configuration
            var standardFilename = GetStandardFullConfigFilename();

            // If the standard file exists, the filename argument is discarded.
            // GetStandardFullConfigFilename also creates the folder as a side effect.
            if (File.Exists(standardFilename))
            {
                // use the sandard configfile
                filename = standardFilename;
            }

            if (File.Exists(filename))
            {
                try
                {
                    var xmlSerializer = new XmlSerializer(typeof(Configuration));

                    using (var reader = new StreamReader(filename))
                    {
                        result = xmlSerializer.Deserialize(reader) as Configuration;
                    }
                }
                catch (Exception ex)
                {
                    // GetBaseException logs the innermost error, since XmlSerializer wraps parse
                    // failures in an InvalidOperationException.
                    log.Add(
                        $"Error loading configuartion file [{filename}]: {ex.GetBaseException().Message}",
                        EnumLogLevel.Error,
                        LogMessageType.ReadData);

                    result = DefaultConfiguration();
                }

                // Defaults are added only when the loaded set is empty. A file that lists only
                // "Austria" keeps exactly that list and does not gain "Germany".
                if (result.Countries2Check.Count == 0)
                    result.AddDefaultGermanyNames();

                if (result.DontReportStrings.Count == 0)
                    result.AddDefaultDontReportStrings();

            }
            else
            {
                result = DefaultConfiguration();
            }

            return result;
        }

        /// <summary>
        /// Used when no file exists or loading throws. It sets CheckMode to notSet and all four
        /// artist filter flags to true, unlike the constructor, which leaves them false.
        /// </summary>
        private static Configuration DefaultConfiguration()
        {
            var result = new Configuration()
            {
                CheckMode = CheckMode.notSet,
                ArtistFilterOk              = true,
                ArtistFilterMatchRequired   = true,
                ArtistFilterReady2Complain  = true,
                ArtistFilterComplainCreated = true
            };

            result.AddDefaultGermanyNames();
            result.AddDefaultDontReportStrings();

            return result;
        }

        public void SaveConfiguration(string filename, Log log)
        {
            // The argument is always overwritten, so the file written is the one LoadConfiguration
            // will find first next time.
            filename = GetStandardFullConfigFilename();

            try
            {
                var xmlSerializer = new XmlSerializer(typeof(Configuration));

                // StreamWriter replaces any existing file. Errors are only logged, so the caller
                // cannot tell that saving failed.
                using (var writer = new StreamWriter(filename))
                {
                    xmlSerializer.Serialize(writer, this);
                }
            }
            catch (Exception ex)
            {
                log.Add(
                    $"Error writing configuration file [{filename}]: {ex.GetBaseException().Message}",
                    EnumLogLevel.Error,
                    LogMessageType.WriteData);
            }
        }

        private void AddDefaultGermanyNames()
        {
            this.Countries2Check.Add("Deutschland");
            this.Countries2Check.Add("Germany");
            this.Countries2Check.Add("DE");
            this.Countries2Check.Add("D");
        }

        private void AddDefaultDontReportStrings()
        {
            this.DontReportStrings.Add("nicht melden");
        }

        /// <summary>
        /// Selected entities are added unless an entry matching case-insensitively exists;
        /// unselected ones are removed by the set's own case-sensitive match. Entities absent from
        /// the result set keep their state. Example: with "Acme" stored, a selected "ACME" adds
        /// nothing.
        /// </summary>
        internal void Update(ConfigurationResultSet configurationResultSet)
        {
            foreach (var publisher in configurationResultSet.PublisherConfigurationData)
            {
                if (publisher.IsSelected)
                {
                    if (!AdministeredPublishers.Contains(publisher.EntityName, StringComparer.OrdinalIgnoreCase))
                        AdministeredPublishers.Add(publisher.EntityName);
                }
                else
                {
                    AdministeredPublishers.Remove(publisher.EntityName);
                }
            }

            foreach (var author in configurationResultSet.AuthorConfigurationData)
            {
                if (author.IsSelected)
                {
                    if (!AdministeredAuthors.Contains(author.EntityName, StringComparer.OrdinalIgnoreCase))
                        AdministeredAuthors.Add(author.EntityName);
                }
                else
                {
                    AdministeredAuthors.Remove(author.EntityName);
                }
            }

            // These values are overwritten unconditionally, including with null or an empty
            // MaxCheckDate.
            this.CheckMode        = configurationResultSet.CheckMode;
            this.MemberName       = configurationResultSet.MemberName;
            this.GemaMembershipNumber = configurationResultSet.GemaNr;
            this.GemaUserId       = configurationResultSet.GemaUserID;
            this.MaxCheckDate     = configurationResultSet.MaxCheckDate;
        }

        private static string GetStandardFullConfigFilename()
        {
            // Builds the path "<LocalApplicationData>\<entry assembly name>\<executing assembly
            // name>.config", joining parts with a literal backslash.
            string localFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + Assembly.GetEntryAssembly().GetName().Name;
            if (!Directory.Exists(localFolder))
                Directory.CreateDirectory(localFolder);

            var fileName = Assembly.GetExecutingAssembly().GetName().Name + ".config";

            return localFolder + @"\" + fileName;

        }
    }
}
