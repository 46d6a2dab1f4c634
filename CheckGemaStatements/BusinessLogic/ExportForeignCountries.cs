/*
 * Builds a semicolon-separated CSV of live music for a chosen set of countries. Do walks every
 * LiveMusicEvent in the datastore and skips events whose venue country is not in the set. For
 * every work in each performance's setlist it emits one row. The Create helpers flatten the venue,
 * organiser, artist, GEMA number, composer, arranger and publisher into strings. When data is
 * missing they fall back to an empty string or "[unknown]", logging some of these cases. Rows are
 * collected in a list and written in a single call at the end.
 */
using GalsaLin.CSV;
using GalsaLin.Logging;
using BelnoLin;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CheckGemaStatements.BusinessLogic
{
	public class ExportForeignCountries
	{
		public static void Do(HashSet<string> countries, ItemBaseDatastore reportedData, string filename, Log log)
		{
			List<ExportForeignCountriesItem> exportData= new List<ExportForeignCountriesItem>();
			// With no events at all, the method returns before CsvParser.Write, so no file is
			// produced. Events that exist but match no country still lead to a write with zero
			// rows.
			if (reportedData.Count<LiveMusicEvent>() == 0)
			{
				log.Add("Unable to create report. No [LiveMusicEvent] data found. Probably your concert import went wrong", EnumLogLevel.Error, LogMessageType.InvalidInputData);
				return;
			}
			foreach (var reportedEvent in reportedData.Get<LiveMusicEvent>())
			{
                // The null-conditional chain yields null when the venue, address or country is
                // missing, and such events are skipped unless null itself was added to the set.
                if(! countries.Contains(reportedEvent?.Venue?.Address?.Country))
                {
                    continue;
                }

                // Rows are per work, not per event: two performances with three works each give
                // six rows.
                foreach (LivePerformance livePerformance in reportedEvent.Performances)
				{
					foreach (Work work in livePerformance.Setlist.Works)
					{
						ExportForeignCountriesItem toAdd = new ExportForeignCountriesItem();
                        toAdd.Date = reportedEvent.Begin.OriginalValue;
                        toAdd.StartTime = livePerformance.StartTime;
                        toAdd.EventName = reportedEvent.Display;
						toAdd.Venue = CreateVenueEntry(reportedEvent.Venue);
						toAdd.Organiser = CreateOrganiserEntry(reportedEvent.Organiser);
						// The artist lookup scans every Artist in the store for each row, so the
						// cost grows with artists times works.
						toAdd.Artist = CreateArtistEntry(reportedData, livePerformance, reportedEvent.NameDisplay, log);
						toAdd.Bandleader = livePerformance.BandLeader?.NameDisplay;
						toAdd.GemaNr = CreateGemaNrEntry(work, log);
						toAdd.Songtitle = work.NameDisplay;
						toAdd.Composer = CreateComposerEntry(work, log);
						toAdd.Arranger = CreateArrangerEntry(work);
						toAdd.Publisher = CreatePublisherEntry(work, log);
						// Repeated plays of the same song are not merged, and each one yields its
						// own row with a count of 1.
						toAdd.NumberOfPerformances = 1;
						toAdd.Country = reportedEvent?.Venue?.Address?.Country;
						exportData.Add(toAdd);
					}
				}
            }
            CsvParser.Write(exportData, filename, ";", true, Encoding.Default, log);

        }

		/// <summary>
		/// Picks the first registration whose society lists "GEMA" among its names, ignoring case.
		/// Unlike CreateGemaNrEntry, it does not match on NameDisplay. It returns the first
		/// publisher share, or an empty string with nothing logged.
		/// </summary>
		private static string CreatePublisherEntry(Work work, Log log)
		{
			var gemaRegistration = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
			if (gemaRegistration == null)
				return string.Empty;
			foreach (OwnershipShare ownershipShare in gemaRegistration.OwnershipShares)
			{
				if (ownershipShare is OwnershipSharePublisher)
				{
					return (ownershipShare as OwnershipSharePublisher).Publisher.Display;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// The first share with the Arranger or Adaptor role wins, in list order. When there is
		/// none, it returns an empty string and nothing is logged.
		/// </summary>
		private static string CreateArrangerEntry(Work work)
		{
			foreach (var authorWorkRightShare in work.AuthorWorkRightShares)
			{
				if (authorWorkRightShare.AuthorRole == BelnoLin.Individuals.EnumAuthorRole.Arranger || authorWorkRightShare.AuthorRole == BelnoLin.Individuals.EnumAuthorRole.Adaptor)
					return authorWorkRightShare.Author.Display;
			}
			return string.Empty;
		}

		/// <summary>
		/// A missing Composer or ComposerAndTexter is logged as an Error, but the row is still
		/// written with an empty composer column.
		/// </summary>
		private static string CreateComposerEntry(Work work, Log log)
		{
			foreach (var authorWorkRightShare in work.AuthorWorkRightShares)
			{
				if (authorWorkRightShare.AuthorRole == BelnoLin.Individuals.EnumAuthorRole.Composer || authorWorkRightShare.AuthorRole == BelnoLin.Individuals.EnumAuthorRole.ComposerAndTexter)
					return authorWorkRightShare.Author.Display;
			}
			log.Add("No composer found for work [" + work.Display + "]", EnumLogLevel.Error, LogMessageType.InvalidInputData);
			return string.Empty;
		}

		/// <summary>
		/// Compares the society's NameDisplay with "GEMA", ignoring case. A miss is logged as a
		/// Warning and leaves the column empty.
		/// </summary>
		private static string CreateGemaNrEntry(Work work, Log log)
		{
			foreach (var workRegisteredWithSociety in work.WorkRegisteredWithSocieties)
			{
				if (workRegisteredWithSociety.CopyrightCollectingSociety.NameDisplay.Equals("GEMA", StringComparison.OrdinalIgnoreCase))
					return workRegisteredWithSociety.SocietyWorkNumber;
			}
			log.Add("No Gema entry found for work [" + work.Display + "]", EnumLogLevel.Warning, LogMessageType.InvalidInputData);
			return string.Empty;
		}

		/// <summary>
		/// Returns the first artist whose Performances contains this performance. Otherwise it logs
		/// a Warning naming the event and returns "[unknown]".
		/// </summary>
		private static string CreateArtistEntry(ItemBaseDatastore reportedData, LivePerformance livePerformance, string nameOfEvent, Log log)
		{
			foreach (Artist artist in reportedData.Get<Artist>())
			{
				if (artist.Performances.Contains(livePerformance))
					return artist.NameDisplay;
			}
			log.Add("No artist found for event [" + nameOfEvent + "]", EnumLogLevel.Warning, LogMessageType.InvalidInputData);
			return "[unknown]";
		}

		/// <summary>
		/// Produces "Name | Street, Postalcode City", for example "Hall | Main St 1, 12345 Town". A
		/// null organiser gives "[unknown]", and a missing address gives "Name | Unknown address".
		/// </summary>
		private static string CreateOrganiserEntry(Organiser organiser)
		{
			if(organiser == null)
			{
				return "[unknown]";
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(organiser.NameDisplay);
			stringBuilder.Append(" | ");
			if (organiser.Address != null)
			{
				stringBuilder.Append(organiser.Address.Street);
				stringBuilder.Append(", ");
				stringBuilder.Append(organiser.Address.Postalcode);
				stringBuilder.Append(" ");
				stringBuilder.Append(organiser.Address.City);
			}
			else
			{
				stringBuilder.Append("Unknown address");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Uses the same layout as the organiser entry, but the venue itself must be non-null.
		/// </summary>
		private static string CreateVenueEntry(Venue venue)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(venue.NameDisplay);
			stringBuilder.Append(" | ");
			if (venue.Address != null)
			{
				stringBuilder.Append(venue.Address.Street);
				stringBuilder.Append(", ");
				stringBuilder.Append(venue.Address.Postalcode);
				stringBuilder.Append(" ");
				stringBuilder.Append(venue.Address.City);
			}
			else
			{
				stringBuilder.Append("Unknown address");
			}
			return stringBuilder.ToString();
		}


	}
}
