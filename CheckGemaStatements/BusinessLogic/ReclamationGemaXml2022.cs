using CheckGemaStatements.Models;
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using CymeVik;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using BelnoLin;
using BelnoLin.Classes;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CheckGemaStatements.BusinessLogic
{
    /// <summary>
    /// Builds one reclamation workbook per call from the template. It fills the member header cells
    /// and adds one data row per work that was not accounted for. For each missing event it also
    /// appends one summary item to the shared complaint report.
    /// </summary>
    class ReclamationGemaXml2022
    {
        const string TEMPLATE_FILE = "Reklamation_Aufführungen_Inland_2022_Live_U.xlsx";
        /// <summary>
        /// NPOI row and column indices are zero-based, so data row 23 is row 24 in Excel, and
        /// MEMBERINFO_COLUMN 4 is column E.
        /// </summary>
        const int FIRSTDATAROW = 23;
        const int MEMBERINFO_COLUMN = 4;
        const int MEMBER_NAME_ROW = 14;
        const int GEMA_NR_ROW = 17;

        /// <summary>
        /// The template is loaded again on every call, so each artist's workbook starts empty. The
        /// caller passes the same file name for every artist, and the artist name appended by
        /// IntroduceArtistName2FileName keeps the outputs apart.
        /// </summary>
        public void Do(IEnumerable<CheckGemaNaResultItem> checkList, string fileName, bool useGemaEventDescriptionIfPossible, Configuration configuration, List<ComplainReportItem> complainReport, string artistName, Log log)
        {
            ISheet reclamationSheet = ExcelFunctions.GetSheetFromExcelFile(TEMPLATE_FILE, 0, false, log);

            FillReclamationSheet(checkList, reclamationSheet, useGemaEventDescriptionIfPossible, configuration, complainReport, log);

            SaveReclamationFile(reclamationSheet.Workbook, IntroduceArtistName2FileName(fileName, artistName), log);
        }

        private Dictionary<Artist, HashSet<CheckGemaNaResultItem>> GetCheckItemsByArtist(IEnumerable<CheckGemaNaResultItem> checkList)
        {
            Dictionary<Artist, HashSet<CheckGemaNaResultItem>> dictionary = new Dictionary<Artist, HashSet<CheckGemaNaResultItem>>();
            foreach(CheckGemaNaResultItem item in checkList)
            {
                if(!dictionary.ContainsKey(item.ReportedArtist))
                {
                    dictionary.Add(item.ReportedArtist, new HashSet<CheckGemaNaResultItem>());
                }
                dictionary[item.ReportedArtist].Add(item);
            }
            return dictionary;
        }

        /// <summary>
        /// Invalid file name characters are removed, not replaced. For example, "C:\out\Rekl.xlsx"
        /// with artist "AC/DC" gives "C:\out\Rekl_ACDC.xlsx", and an empty artist name gives
        /// "Rekl_.xlsx".
        /// </summary>
        private string IntroduceArtistName2FileName(string fileName, string artistName)
        {
            string artistNameWithOutInvalidCharacters = System.IO.Path.GetInvalidFileNameChars().Aggregate(artistName, (string current, char c) => current.Replace(c.ToString(), string.Empty));
            return Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + "_" + artistNameWithOutInvalidCharacters + Path.GetExtension(fileName);
        }

        private void FillReclamationSheet(IEnumerable<CheckGemaNaResultItem> checkList, ISheet sheet, bool useGemaEventDescriptionIfPossible, Configuration configuration, List<ComplainReportItem> complainReport, Log log)
        {

            // Row index and sequence number advance together for every work of every item, so
            // numbering starts at 1 and has no gaps within one file.
            int currentRow = FIRSTDATAROW;
            int sequenceNumber = 1;
            // GetRow returns null for a row the template does not define, so both header rows must
            // exist in the template or the next line throws.
            IRow infoRow = sheet.GetRow(MEMBER_NAME_ROW);
            infoRow.GetCell(MEMBERINFO_COLUMN, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(configuration.MemberName);

            infoRow = sheet.GetRow(GEMA_NR_ROW);
            infoRow.GetCell(MEMBERINFO_COLUMN, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(configuration.GemaMembershipNumber);

            foreach (CheckGemaNaResultItem item in checkList)
            {
                // Only EventMissing and WorksMissing produce rows and summary items. Items with
                // any other result are skipped without notice.
                if (item.CheckerResult == CheckerResult.EventMissing || item.CheckerResult == CheckerResult.WorksMissing)
                {
                    foreach (Work work in item.SetlistCompared.NotAccountedWorks)
                    {
                        

                        CreateReclamationRow(work, item, sheet, currentRow, sequenceNumber, useGemaEventDescriptionIfPossible, configuration.GemaUserId, log);

                        currentRow++;
                        sequenceNumber++;


                    }
                    // One summary item is added per event after its rows, even when
                    // NotAccountedWorks is empty.
                    ComplainReportItem complainReportItem = new ComplainReportItem();
                    complainReportItem.Date = item.ReportedEvent.Begin.OriginalValue;
                    complainReportItem.Artist = item.ReportedArtist.Display;
                    complainReportItem.Eventname = item.ReportedEvent.Display;
                    complainReportItem.Venue = Controller.Instance.GetAddressDisplay(item.ReportedEvent.Venue);
                    complainReportItem.WorksMatch = item.SetlistCompared.MatchCount;
                    complainReportItem.TooManyWorksFromGema = item.SetlistCompared.AccountedExcessCount;
                    complainReportItem.TooLessWorksFromGema = item.SetlistCompared.AccountedShortComingCount;
                    complainReportItem.WorksComplained = item.SetlistCompared.NotAccountedWorksCount;
                    complainReport.Add(complainReportItem);
                }
            }
        }

        private void CreateReclamationRow(Work work, CheckGemaNaResultItem element, ISheet sheet, int currentRow, int sequenceNumber, bool useGemaEventDescriptionIfPossible, string gemaUserID, Log log)
        {
            IRow row = sheet.CreateRow(currentRow);
            // A failing cell is logged and the row stays partly filled. The caller still advances
            // the row and sequence number, so the next work continues below it.
            try
            {
                row.GetCell(0, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(sequenceNumber);
                row.GetCell(1, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetGemaWorkNumber(work));
                row.GetCell(2, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(work.NameDisplay);
                row.GetCell(3, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetAuthorLastName(work, BelnoLin.Individuals.EnumAuthorRole.Composer));
                row.GetCell(4, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetAuthorFirstName(work, BelnoLin.Individuals.EnumAuthorRole.Composer));
                
                // With the flag set and a matched GEMA event, country, date, start time, postal
                // code, city, venue and organiser name come from the GEMA side. Otherwise they
                // come from the reported concert.
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                    row.GetCell(5, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Venue.Address.Country);
                else
                    row.GetCell(5, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Venue.Address.Country);
                
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                    row.GetCell(6, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Begin.OriginalValue);
                else
                    row.GetCell(6, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Begin.OriginalValue);
                
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                    row.GetCell(7, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaPerformance.StartTime);
                else
                    row.GetCell(7, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedPerformance.StartTime);

                // The event name always comes from the reported event, and columns 8 and 15 are
                // never written.
                row.GetCell(9, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.NameDisplay);
                
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                    row.GetCell(10, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Venue.Address.Postalcode);
                else
                    row.GetCell(10, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Venue.Address.Postalcode);
                
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                    row.GetCell(11, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Venue.Address.City);
                else
                    row.GetCell(11, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Venue.Address.City);
                
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                    row.GetCell(12, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Venue.NameDisplay);
                else
                    row.GetCell(12, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Venue.NameDisplay);
                
                // The organiser cell stays empty when the chosen event has no organiser.
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                {
                    if (element.GemaEvent.Organiser != null)
                        row.GetCell(13, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Organiser.Display);
                }
                else
                {
                    if (element.ReportedEvent.Organiser != null)
                        row.GetCell(13, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Display);
                }
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                {
                    if (element.ReportedEvent.Organiser != null)
                        row.GetCell(14, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Address?.Street);
                }
                else
                {
                    if (element.ReportedEvent.Organiser != null)
                        row.GetCell(14, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Address?.Street);
                }
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                {
                    if (element.ReportedEvent.Organiser != null)
                        row.GetCell(16, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Address?.Postalcode);
                }
                else
                {
                    if (element.ReportedEvent.Organiser != null)
                        row.GetCell(16, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Address?.Postalcode);
                }
                if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
                {
                    if (element.ReportedEvent.Organiser != null)
                        row.GetCell(17, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Address?.City);
                }
                else
                {
                    if (element.ReportedEvent.Organiser != null)
                        row.GetCell(17, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Address?.City);
                }
                row.GetCell(18, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(1);
                // The artist column tests GemaArtist rather than GemaEvent, so it can use the GEMA
                // artist independently of the event fields.
                if (useGemaEventDescriptionIfPossible && element.GemaArtist != null)
                    row.GetCell(19, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaArtist.Display);
                else
                    row.GetCell(19, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedArtist.Display);
            }
            catch (Exception e)
            {
                log.Add("Error writing reclamation file for work [" + work.Display + "] of artist [" + element.ReportedArtist?.ToString() + "] at the show at [" + element.ReportedEvent.Begin?.ToString() + "]: " + e.GetBaseException().Message, EnumLogLevel.Error, LogMessageType.Internal);
            }
        }

        private string GetPublisher(Work work)
        {
            HashSet<Publisher> publishers = new HashSet<Publisher>();
            // The GEMA registration is the first one whose society names contain "GEMA", compared
            // ignoring case.
            WorkRegisteredWithSociety workRegisteredWithSociety = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
            foreach (OwnershipShare ownershipShare in workRegisteredWithSociety.OwnershipShares)
            {
                if (ownershipShare is OwnershipSharePublisher ownershipSharePublisher)
                    publishers.Add(ownershipSharePublisher.Publisher);
            }
            string publisherString = string.Empty;
            foreach (Publisher publisher in publishers)
                publisherString += publisher.Display + ", ";

            return publisherString.Shorten(2);
        }

        /// <summary>
        /// The transaction key prefix, as "[key] ", is added only when the key is not blank. Other
        /// results log a warning and give an empty reason.
        /// </summary>
        private string GetReclamationReason(CheckGemaNaResultItem item, Log log)
        {
            string transactionKeyString = string.Empty;
            if (!string.IsNullOrWhiteSpace(item.ReportedPerformance.TransactionKey))
                transactionKeyString = "[" + item.ReportedPerformance.TransactionKey + "] ";
            switch (item.CheckerResult)
            {
                case CheckerResult.EventMissing:
                    {
                        return transactionKeyString + "Kompletter Gig nicht abgerechnet";
                    }
                case CheckerResult.WorksMissing:
                    {
                        return transactionKeyString + "Werk fehlt bei abgerechnetem Gig";
                    }
                default:
                    {
                        log.Add("Error in creation of reclamation: Event [" + item.ReportedEvent.Display + "] is in reclamation list, although the status is not missing.", EnumLogLevel.Warning, LogMessageType.Internal);
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// The first share with the requested role wins. With two composers, only the first listed
        /// is written. Returns an empty string when no share has the role.
        /// </summary>
        private string GetAuthorLastName(Work work, BelnoLin.Individuals.EnumAuthorRole authorRole)
        {
            foreach(AuthorWorkRightShare share in work.AuthorWorkRightShares)
            {
                if (share.AuthorRole == authorRole)
                    return share.Author.LastName;
            }
            return string.Empty;
        }
        private string GetAuthorFirstName(Work work, BelnoLin.Individuals.EnumAuthorRole authorRole)
        {
            foreach (AuthorWorkRightShare share in work.AuthorWorkRightShares)
            {
                if (share.AuthorRole == authorRole)
                    return share.Author.FirstName;
            }
            return string.Empty;
        }


        /// <summary>
        /// An empty number leaves the cell blank when the work has no GEMA registration.
        /// </summary>
        private string GetGemaWorkNumber(Work work)
        {
            WorkRegisteredWithSociety workRegisteredWithSociety = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
            if (workRegisteredWithSociety != null)
                return workRegisteredWithSociety.SocietyWorkNumber;
            return string.Empty;
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file. Failures are only logged, so Do returns
        /// normally even when nothing was written.
        /// </summary>
        private void SaveReclamationFile(IWorkbook workbook, string fileName, Log log)
        {
            try
            {
                using (FileStream sw = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(sw);
                }
            }
            catch (Exception e)
            {
                log.Add("Error saving reclamation file: " + e.GetBaseException().Message, EnumLogLevel.Error, LogMessageType.WriteData);
            }
        }
    }
}
