/*
 * Loads and saves the program's per-user data: configuration, complaint history, concert mappings,
 * excluded concerts and concert merges. The constructor picks a user-data folder and creates one
 * holder object per file; the rest of the program reads and changes the data through these
 * properties. WriteAllFiles saves everything except the history, which WriteComplaintHistory
 * writes separately. A marker file next to the executable signals the first start and is deleted
 * after the first full save.
 */
using System;
using System.IO;
using System.Reflection;
using CheckGemaStatementsLib.Models;
using GalsaLin.Logging;
using BelnoLin.Classes;

namespace CheckGemaStatements.Persistence
{
    public class PersistenceManager
    {
        const string FILENAME_ConfigFile = "CheckGemaStatements.config.xml";
        const string FILENAME_ExcludedConcerts = "exculdedConcerts.xml";
        const string FILENAME_History = "history.csv";
        const string FILENAME_Mappings = "mappings.xml";
        const string FILENAME_GemaConcertMerges = "gemaconcertmerges.xml";
        /// <summary>
        /// This marker exists only until the first WriteAllFiles; while it exists, missing data
        /// files are not reported.
        /// </summary>
        const string FILENAME_FirstStart = "firstStart.info";

        const string FOLDER_UserData = "UserData";
        const string FOLDER_DefaultReport = "Reports";



        public Configuration Configuration { get; }
        public ComplaintHistory ComplaintHistory { get; }
        public ConcertMapping ConcertMapping { get; }
        public ExcludedConcerts ExcludedConcerts { get; }
        public GemaConcertMerges GemaConcertMerges { get; }


        public PersistenceManager(Log log)
        {
            // firstStart is true as long as the marker file is still in the program folder.
            var firstStart = File.Exists(AppDomain.CurrentDomain.BaseDirectory + FILENAME_FirstStart);

            var userDataPath = LocalUserFolder(false) + "\\" + FOLDER_UserData;

            // Falls back to the UserData folder beside the executable when the per-user folder
            // under LocalApplicationData does not exist, as is the case before anything has been
            // saved there.
            if (!Directory.Exists(userDataPath)) userDataPath = AppDomain.CurrentDomain.BaseDirectory + FOLDER_UserData;


            Configuration = Configuration.LoadConfiguration(userDataPath + "\\" + FILENAME_ConfigFile, log);
            // The history path always points to the program folder, never to userDataPath, which
            // matches where WriteComplaintHistory writes.
            ComplaintHistory = new ComplaintHistory(AppDomain.CurrentDomain.BaseDirectory + FOLDER_UserData + "\\" + FILENAME_History, log);
            ConcertMapping = new ConcertMapping(userDataPath + "\\" + FILENAME_Mappings, firstStart, log);
            ExcludedConcerts = new ExcludedConcerts(userDataPath + "\\" +  FILENAME_ExcludedConcerts, firstStart, log);
            GemaConcertMerges = new GemaConcertMerges(userDataPath + "\\" + FILENAME_GemaConcertMerges, firstStart, log);
        }


        /// <summary>
        /// Writes all files.
        /// </summary>
        /// <param name="log">The log.</param>
        public void WriteAllFiles(Log log)
        {
            // Saving always targets the per-user folder and creates it if needed, so after one
            // save the constructor loads from there instead of from the program folder.
            var userDataPath = LocalUserFolder(true) + "\\" + FOLDER_UserData;

            if (!Directory.Exists(userDataPath)) Directory.CreateDirectory(userDataPath);


            Configuration.SaveConfiguration(userDataPath + "\\" + FILENAME_ConfigFile, log);
            ConcertMapping.SaveConcertMappings(userDataPath + "\\" + FILENAME_Mappings, log);
            ExcludedConcerts.SaveExcludedConcerts(userDataPath + "\\" + FILENAME_ExcludedConcerts, log);
            GemaConcertMerges.SaveGemaConcertMerges(userDataPath + "\\" + FILENAME_GemaConcertMerges, log);

            // Deleting the marker only after all saves means later starts warn when a data file
            // has gone missing.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + FILENAME_FirstStart)) File.Delete(AppDomain.CurrentDomain.BaseDirectory + FILENAME_FirstStart);
        }



        private void Upgrade(Log log)
        {
            try
            {
                var dataLocationToUse = AppDomain.CurrentDomain.BaseDirectory + FOLDER_UserData;

                // Acts only when the program folder has no UserData folder yet. It then moves the
                // config, exclusion, history and mapping files from the program folder into that
                // new folder.
                if (!Directory.Exists(dataLocationToUse))
                {
                    Directory.CreateDirectory(dataLocationToUse);

                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + FILENAME_ConfigFile)) File.Move(AppDomain.CurrentDomain.BaseDirectory + FILENAME_ConfigFile, dataLocationToUse + "\\" + FILENAME_ConfigFile);
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + FILENAME_ExcludedConcerts)) File.Move(AppDomain.CurrentDomain.BaseDirectory + FILENAME_ExcludedConcerts, dataLocationToUse + "\\" + FILENAME_ExcludedConcerts);
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + FILENAME_History)) File.Move(AppDomain.CurrentDomain.BaseDirectory + FILENAME_History, dataLocationToUse + "\\" + FILENAME_History);
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + FILENAME_Mappings)) File.Move(AppDomain.CurrentDomain.BaseDirectory + FILENAME_Mappings, dataLocationToUse + "\\" + FILENAME_Mappings);
                    
                    
                    


                    log.Add("Filestructure Upgraded.", GalsaLin.Logging.EnumLogLevel.Information, LogMessageType.ProgramStart);
                }
            }
            catch (Exception exc)
            {
                log.Add("Error upgrading application to new file structur: [" + exc.GetBaseException().Message + "].", GalsaLin.Logging.EnumLogLevel.Fatal, LogMessageType.ProgramStart);
                // Besides the Fatal log entry, a failed move is flagged on the log through
                // IsCancel.
                log.IsCancel = true;
            }
        }


        internal void WriteComplaintHistory(System.Collections.Generic.HashSet<Artist> artists2Complain, System.Collections.Generic.List<CheckGemaNaResultItem> items2Complain, string fileNameOfComplaintFile, Log log)
        {
            ComplaintHistory.Write(AppDomain.CurrentDomain.BaseDirectory + FOLDER_UserData + "\\" + FILENAME_History, artists2Complain, items2Complain, fileNameOfComplaintFile, log);
        }


        /// <summary>
        /// Gets the local user folder where to place user specific data.
        /// </summary>
        /// <returns>Path of user data folder</returns>
        private string LocalUserFolder(bool createIfNotExists)
        {
            string userFolder = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData) + "\\" + Assembly.GetEntryAssembly().GetName().Name;
            // The folder is created only when createIfNotExists is true; the constructor passes
            // false, so loading never creates it.
            if (!Directory.Exists(userFolder) & createIfNotExists) Directory.CreateDirectory(userFolder);

            return userFolder;
        }
    }
}
