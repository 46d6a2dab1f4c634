/*
 * Builds a GEMA reclamation spreadsheet from checker results by filling an Excel template and
 * saving it under a name that includes the artist. Do loads the template's first sheet,
 * FillReclamationSheet writes the member header cells and then one row per unaccounted work of
 * each item whose result is EventMissing or WorksMissing, and SaveReclamationFile writes the
 * workbook. While filling, each such item also appends one summary entry to the caller's
 * complainReport list. CreateReclamationRow takes each event cell from either the GEMA-side or the
 * reported data, and small helpers build the work number, author, publisher and reason texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CymeVik;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Individuals;
using NPOI.SS.UserModel;
using CheckGemaStatements.Models;
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;

namespace CheckGemaStatements.BusinessLogic
{
	class ReclamationGemaXml2017
	{
		private const string TEMPLATE_FILE = "GEMA-Formular_Reklamation_Aufführungen_Inland.xlsx";
		/// <summary>
		/// Indexes are zero-based as in NPOI, so FIRSTDATAROW 25 is the 26th sheet row and
		/// MEMBERINFO_COLUMN 4 is column E; they must match the template layout.
		/// </summary>
		private const int FIRSTDATAROW = 25;
		private const int MEMBERINFO_COLUMN = 4;
		private const int MEMBER_NAME_ROW = 14;
		private const int GEMA_NR_ROW = 17;

		public void Do(IEnumerable<CheckGemaNaResultItem> checkList, string fileName,
		               bool useGemaEventDescriptionIfPossible,
		               Configuration configuration,
		               List<ComplainReportItem> complainReport,
		               string artistName, 
		               Log log)
		{
			// Only sheet index 0 is filled; its Workbook is what gets saved, so header and rows
			// must be written before the save call below.
			var sheet = ExcelFunctions.GetSheetFromExcelFile(TEMPLATE_FILE, 0, false, log);

			FillReclamationSheet(checkList, sheet, useGemaEventDescriptionIfPossible, configuration, complainReport, log);

			// The output name is the given file name with the artist appended, e.g.
			// C:\out\claim.xlsx and artist "A/B" give C:\out\claim_AB.xlsx.
			SaveReclamationFile(sheet.Workbook, IntroduceArtistName2FileName(fileName, artistName), log);
		}

		/// <summary>
		/// Groups items by ReportedArtist, creating an artist's set the first time that artist is
		/// seen and adding every later item of the same artist to it.
		/// </summary>
		private Dictionary<Artist, HashSet<CheckGemaNaResultItem>> GetCheckItemsByArtist(IEnumerable<CheckGemaNaResultItem> checkList)
		{
			var dictionary = new Dictionary<Artist, HashSet<CheckGemaNaResultItem>>();

			foreach (var element in checkList)
			{
				if(!dictionary.ContainsKey(element.ReportedArtist))
					dictionary.Add(element.ReportedArtist, new HashSet<CheckGemaNaResultItem>());

				dictionary[element.ReportedArtist].Add(element);
			}
			return dictionary;
		}

		private string IntroduceArtistName2FileName(string fileName, string artistName)
		{
			// Strips every character that Path reports as invalid in file names, so a name like
			// "A/B" becomes "AB".
			var artistNameWithOutInvalidCharacters = Path.GetInvalidFileNameChars().Aggregate(artistName, (current, c) => 
				current.Replace(c.ToString(), string.Empty));

			// A backslash is inserted as separator; the original extension is kept after the
			// artist suffix.
			return Path.GetDirectoryName(fileName)
			       + '\\' 
			       + Path.GetFileNameWithoutExtension(fileName) 
			       + "_" + artistNameWithOutInvalidCharacters
			       + Path.GetExtension(fileName);
		}

		private void FillReclamationSheet(IEnumerable<CheckGemaNaResultItem> checkList, 
										  ISheet sheet,  
										  bool useGemaEventDescriptionIfPossible,
										  Configuration configuration,
										  List<ComplainReportItem> complainReport,
										  Log log)
		{
			// Row index and sequence number run on across all items, so item one with two missing
			// works fills rows 25 and 26 numbered 1 and 2, and the next item continues at row 27
			// with number 3.
			var currentRow = FIRSTDATAROW;

			int sequenceNumber = 1;

			//Member
			var memberInfoRow = sheet.GetRow(MEMBER_NAME_ROW);
			// GetRow returns null for a row that does not exist, so the template must already
			// contain rows 14 and 17; CREATE_NULL_AS_BLANK adds the cell if it is missing.
			memberInfoRow.GetCell(MEMBERINFO_COLUMN, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(configuration.MemberName);
			memberInfoRow = sheet.GetRow(GEMA_NR_ROW);
			memberInfoRow.GetCell(MEMBERINFO_COLUMN, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(configuration.GemaMembershipNumber);

			foreach (var element in checkList)
			{
				// Only EventMissing and WorksMissing results produce rows and summary entries;
				// every other result is skipped.
				if(element.CheckerResult == CheckerResult.EventMissing ||
				   element.CheckerResult == CheckerResult.WorksMissing)
				{
					foreach (var work in element.SetlistCompared.NotAccountedWorks)
					{
						CreateReclamationRow(
							work, 
							element,
							sheet,
							currentRow,
							sequenceNumber,
							useGemaEventDescriptionIfPossible,
							configuration.GemaUserId,
							log);

						// Counters advance even when CreateReclamationRow logged an error, so a
						// failed work still uses up a row and a number.
						currentRow++;
						sequenceNumber++;
					}

					// One summary entry is added per qualifying item, even when it has no
					// unaccounted works and no sheet row was written.
					var complainReportItem = new ComplainReportItem()
						{
							Date = element.ReportedEvent.Begin.OriginalValue,
							Artist = element.ReportedArtist.Display,
							Eventname = element.ReportedEvent.Display,
							Venue = Controller.Instance.GetAddressDisplay(element.ReportedEvent.Venue),
							WorksMatch = element.SetlistCompared.MatchCount,
							TooManyWorksFromGema = element.SetlistCompared.AccountedExcessCount,
							TooLessWorksFromGema = element.SetlistCompared.AccountedShortComingCount,
							WorksComplained = element.SetlistCompared.NotAccountedWorksCount,
						};

					complainReport.Add(complainReportItem);
				}

			}
		}

		/// <summary>
		/// Writes one template row for a single unaccounted work. For the date, time, venue,
		/// organiser, group, event type and band leader, the GEMA-side value is used only when
		/// useGemaEventDescriptionIfPossible is set and the GEMA object it reads is present;
		/// otherwise the reported value is written. The band leader cell stays blank when neither
		/// source has one.
		/// </summary>
		private void CreateReclamationRow(Work work, 
										  CheckGemaNaResultItem element,
			                              ISheet sheet, 
			                              int currentRow, 
			                              int sequenceNumber,
			                              bool useGemaEventDescriptionIfPossible,
			                              string gemaUserID, 
			                              Log log)
		{
			// CreateRow builds the row at this index.
			var sheetRow = sheet.CreateRow(currentRow);

			// Any exception is logged and swallowed, so the cells written before the failure
			// remain in the sheet and the caller carries on with the next work.
			try
			{
				//Lfd Nr
				sheetRow.GetCell(0, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(sequenceNumber);

				//GEMA-User-ID
				if(!string.IsNullOrWhiteSpace(gemaUserID))
					sheetRow.GetCell(1, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(gemaUserID);

				//Datum
				if(useGemaEventDescriptionIfPossible && element.GemaEvent != null)
					sheetRow.GetCell(2, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Begin.OriginalValue);
				else
					sheetRow.GetCell(2, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Begin.OriginalValue);

				//Aufführungszeit
				if(useGemaEventDescriptionIfPossible && element.GemaEvent != null)
					sheetRow.GetCell(3, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaPerformance.StartTime);
				else
					sheetRow.GetCell(3, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedPerformance.StartTime);

				//Aufführungsort
				if(useGemaEventDescriptionIfPossible && element.GemaEvent != null)
					sheetRow.GetCell(5, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.Venue.Display + ", " + 
																							 element.GemaEvent.Venue.Address.Postalcode + " " +
																							 element.GemaEvent.Venue.Address.City + ", " + 
																							 element.GemaEvent.Venue.Address.Street);
				else
					sheetRow.GetCell(5, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Venue.Display + ", " 
																							 + element.ReportedEvent.Venue.Address.Postalcode + " " 
																							 + element.ReportedEvent.Venue.Address.City + ", " 
																							 + element.ReportedEvent.Venue.Address.Street);
				//Veranstalter
				if (useGemaEventDescriptionIfPossible && element.GemaEvent != null)
				{
					// In the GEMA branch the name comes from GemaEvent.Organiser when present, but
					// the address parts are always taken from the reported organiser; without a
					// reported organiser the cell stays blank.
					if(element.ReportedEvent.Organiser != null)
						sheetRow.GetCell(6, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue((element.GemaEvent.Organiser ?? element.ReportedEvent.Organiser).Display + ", " + 
																							 element.ReportedEvent.Organiser.Address?.Postalcode + " " + 
																							 element.ReportedEvent.Organiser.Address?.City + ", " + 
																							 element.ReportedEvent.Organiser.Address?.Street);
				}
				else
				{
					// ?. on Address makes a missing address produce empty parts, leaving only the
					// separators after the name.
					if(element.ReportedEvent.Organiser != null)
						sheetRow.GetCell(6, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.Organiser.Display + ", " + 
																								 element.ReportedEvent.Organiser.Address?.Postalcode + " " + 
																								 element.ReportedEvent.Organiser.Address?.City + ", " + 
																								 element.ReportedEvent.Organiser.Address?.Street);
				}

				//Bezeichnung der Gruppe
				if(useGemaEventDescriptionIfPossible && element.GemaArtist != null)
					sheetRow.GetCell(7, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaArtist.Display);
				else
					sheetRow.GetCell(7, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedArtist.Display);

				//Veranstaltungsart
				if (useGemaEventDescriptionIfPossible && element.GemaEvent != null && !string.IsNullOrWhiteSpace(element.GemaEvent.EventType))
					sheetRow.GetCell(8, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaEvent.EventType);
				else
					sheetRow.GetCell(8, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedEvent.EventType);

				//Bandleader
				if(useGemaEventDescriptionIfPossible && element.GemaPerformance != null && !string.IsNullOrWhiteSpace(element.GemaPerformance.BandLeader?.Display))
					sheetRow.GetCell(9, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.GemaPerformance.BandLeader.Display);
				else if(element.ReportedPerformance.BandLeader != null)
					sheetRow.GetCell(9, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(element.ReportedPerformance.BandLeader.Display);

				//GEMA-Werknummer
				sheetRow.GetCell(10, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetGemaWorkNumber(work));
				
				//Titel
				sheetRow.GetCell(11, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(work.NameDisplay);

				//Texter (separated by commata)
				sheetRow.GetCell(12, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetAuthorString(work, EnumAuthorRole.Texter));
				
				//Komponisten (separated by commata)
				sheetRow.GetCell(13, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetAuthorString(work, EnumAuthorRole.Composer));

				//Verlag(e)
				sheetRow.GetCell(14, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetPublisher(work));

				// Columns 16 to 18 are not written; the reason text goes to column 19.
				sheetRow.GetCell(15, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(1d);

				//Reklamationsgrund
				sheetRow.GetCell(19, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(GetReclamationReason(element, log));
			}
			catch(Exception Exception)
			{
				// GetBaseException puts the innermost exception's message in the log.
				log.Add("Error writing reclamation file for work ["+work.Display+"] of artist ["+element.ReportedArtist+"] at the show at [" + element.ReportedEvent.Begin + "]: " + Exception.GetBaseException().Message,
						EnumLogLevel.ErrorLog,
						LogMessageType.Internal);
			}
		}

		/// <summary>
		/// Returns the distinct publishers of the work's first registration with a society whose
		/// names contain "GEMA" in any case, joined with ", ", or an empty string when there is no
		/// such registration.
		/// </summary>
		private string GetPublisher(Work work)
		{
			//GEMA registration
			var gemaRegistration = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));

			if(gemaRegistration == null)
				return string.Empty;

			//all Publishers from GEMA-Registration, distinct
			HashSet<Publisher> publishers = new HashSet<Publisher>();
			foreach (var share in gemaRegistration.OwnershipShares)
			{
				// Only shares of type OwnershipSharePublisher contribute; other share kinds are
				// ignored.
				var ownershipSharePublisher = share as OwnershipSharePublisher;
				if(ownershipSharePublisher != null)
					publishers.Add(ownershipSharePublisher.Publisher);
			}

			//create new string
			string result = string.Empty;
			// HashSet enumeration order is not defined, so the publisher order in the cell may
			// differ from the order of the shares.
			foreach (var publisher in publishers)
			{
				result += publisher.Display + ", ";
			}

			// Every name was followed by ", ", and Shorten(2) is applied to that joined string
			// before it is returned.
			return result.Shorten(2);
		}

		/// <summary>
		/// Builds the text for the reason column, prefixed by the bracketed transaction key when
		/// one is set, e.g. key T1 and WorksMissing give "[T1] Werk fehlt bei abgerechnetem Gig".
		/// </summary>
		private string GetReclamationReason(CheckGemaNaResultItem item, Log log)
		{
			string transactionID = string.Empty;
			if(!string.IsNullOrWhiteSpace(item.ReportedPerformance.TransactionKey))
				transactionID = "["+item.ReportedPerformance.TransactionKey+"] ";

			switch(item.CheckerResult)
			{
				case CheckerResult.EventMissing:
					return transactionID + "Kompletter Gig nicht abgerechnet";
				case CheckerResult.WorksMissing:
					return transactionID + "Werk fehlt bei abgerechnetem Gig";
				// FillReclamationSheet only passes EventMissing and WorksMissing items, so this
				// branch logs a warning and yields an empty reason for any other caller.
				default:
					log.Add("Error in creation of reclamation: Event ["+item.ReportedEvent.Display+"] is in reclamation list, although the status is not missing.", EnumLogLevel.Warning, LogMessageType.Internal);
					break;
			}
			return string.Empty;
		}

		/// <summary>
		/// Puts the names of all authors with the supplied author role in a string, separated by commata
		/// </summary>
		private string GetAuthorString(Work work, EnumAuthorRole authorRole)
		{
			string result = string.Empty;
			// Authors are taken in the order of AuthorWorkRightShares, and shares with another
			// role are skipped.
			foreach (var authorWorkRightShare in work.AuthorWorkRightShares)
			{
				if(authorWorkRightShare.AuthorRole != authorRole)
					continue;

				result += authorWorkRightShare.Author.Display + ", ";
			}
			// Removes the trailing ", ", e.g. "Smith, Jones, " becomes "Smith, Jones"; with no
			// matching author the result stays empty.
			if(result.Length > 2)
				result = result.Substring(0, result.Length-2);
			return result;
		}

		/// <summary>
		/// Returns the GEMA Work-Number for the supplied work
		/// </summary>
		private string GetGemaWorkNumber(Work work)
		{
			//GEMA registration
			var gemaRegistration = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
		
			// Uses the same GEMA registration lookup as GetPublisher; without a registration the
			// cell gets an empty string.
			if(gemaRegistration != null)
				return gemaRegistration.SocietyWorkNumber;
			return string.Empty;
		}

		private void SaveReclamationFile(IWorkbook workbook, string fileName, Log log)
		{
			try
			{
				// FileMode.Create replaces an existing file of the same name.
				FileStream sw = new FileStream(fileName, FileMode.Create, FileAccess.Write);
				workbook.Write(sw);
			}
			catch(Exception exception)
			{
				// Save failures are logged under WriteData rather than thrown, so Do returns
				// normally even when no file was written.
				log.Add("Error saving reclamation file: " + exception.GetBaseException().Message, EnumLogLevel.ErrorLog, LogMessageType.WriteData);
			}
		}
	}
}
