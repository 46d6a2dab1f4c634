/*
 * Reads a semicolon-separated statement that begins with one of four exact header lines and turns
 * each data row into a header, a licencee, a licencor and a work object. Do folds these rows into
 * a three-level tree. Rows that are equal under the nested comparers share one header, within it
 * one licencee, and within that one licencor, and every row's work is appended to its licencor.
 * Collecting societies are cached by code so that rows with the same code share one instance, and
 * code 35 is preloaded and attached to every header. ResultStatus later walks the same tree from
 * the data store to count distinct works and sum the amounts per currency.
 */
using GalsaLin.CSV;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using GemaStatementParser.Model;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Classes.SocietySpecific;
using BelnoLin.Individuals;
using BelnoLin.ValueWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GemaStatementParser.General.GEMA
{
	public class ConvertGemaEaAusland2019 : ISocietyStatementParser
	{
		public string Name => "Gema EA-Ausland 2019";

		public string Description => "Gema Einzelaufstellung für Ausland ab 2019";

		/// <summary>
		/// Returns true only when the first row equals one of the known header lines exactly,
		/// character for character, and false otherwise. It never returns null, although the return
		/// type allows it. At least two rows are required, so a header with no data row is
		/// rejected.
		/// </summary>
		public bool? CanYou(List<string> rows, Log log)
		{
			if (rows == null || rows.Count < 2)
				return false;

			// The four variants differ only in a few column names (FLMTIT or FILMTIT, WERKFA or
			// WFA, AVWTIT), and in the last one the trailing PADB and PADE usage-period columns
			// are missing. Any other spelling, spacing or column order makes CanYou answer false.
			var headers = new HashSet<string>()
			{
				"\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";" +
				"\"WERKNR\";\"WERKFA\";\"SNR\";\"RESERVE 1\";\"TITEL\";\"LBC\";\"KOMPO\";\"BEARB\";" +
				"\"FINAME\";\"KATNR\";\"DC\";\"LFD\";\"RESERVE 2\";\"VLAND\";\"ABRECKZ\";\"GBE\";\"GNV\";" +
				"\"LINKNR\";\"FLMTIT\";\"NETTO\";\"RESERVE 3\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";" +
				"\"RESERVE 4\";\"RVNV\";\"OABRENR\";\"OZAT\";\"RESERVE 5\";\"RESERVE 6\";\"WAEHRUNG\";" +
				"\"AVWNR\";\"NYKTO\";\"NHKTO\";\"NUKTO\";\"PADB\";\"PADE\";",
				"\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";" +
				"\"WERKNR\";\"WERKFA\";\"SNR\";\"RESERVE 1\";\"TITEL\";\"LBC\";\"KOMPO\";\"BEARB\";" +
				"\"FINAME\";\"KATNR\";\"DC\";\"LFD\";\"RESERVE 2\";\"VLAND\";\"ABRECKZ\";\"GBE\";\"GNV\";" +
				"\"LINKNR\";\"FILMTIT\";\"NETTO\";\"RESERVE 3\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";" +
				"\"RESERVE 4\";\"RVNV\";\"OABRENR\";\"OZAT\";\"RESERVE 5\";\"RESERVE 6\";\"WAEHRUNG\";" +
				"\"AVWNR\";\"NYKTO\";\"NHKTO\";\"NUKTO\";\"PADB\";\"PADE\";",
				"\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";" +
				"\"WERKNR\";\"WFA\";\"SNR\";\"RESERVE 1\";\"TITEL\";\"LBC\";\"KOMPO\";\"BEARB\";" +
				"\"FINAME\";\"KATNR\";\"DC\";\"LFD\";\"RESERVE 2\";\"VLAND\";\"ABRECKZ\";\"GBE\";\"GNV\";" +
				"\"LINKNR\";\"AVWTIT\";\"NETTO\";\"RESERVE 3\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";" +
				"\"RESERVE 4\";\"RVNV\";\"OABRENR\";\"OZAT\";\"RESERVE 5\";\"RESERVE 6\";\"WAEHRUNG\";" +
				"\"AVWNR\";\"NYKTO\";\"NHKTO\";\"NUKTO\";\"PADB\";\"PADE\";",
				"\"SA\";\"SPARTE\";\"ABRENR\";\"GES\";\"KEN\";\"YKTO\";\"HKTO\";\"UKTO\";\"BG\";" +
				"\"WERKNR\";\"WFA\";\"SNR\";\"RESERVE 1\";\"TITEL\";\"LBC\";\"KOMPO\";\"BEARB\";" +
				"\"FINAME\";\"KATNR\";\"DC\";\"LFD\";\"RESERVE 2\";\"VLAND\";\"ABRECKZ\";\"GBE\";\"GNV\";" +
				"\"LINKNR\";\"AVWTIT\";\"NETTO\";\"RESERVE 3\";\"ZAEHLER\";\"NENNER\";\"BETRAG\";\"VORZ\";" +
				"\"RESERVE 4\";\"RVNV\";\"OABRENR\";\"OZAT\";\"RESERVE 5\";\"RESERVE 6\";\"WAEHRUNG\";" +
				"\"AVWNR\";\"NYKTO\";\"NHKTO\";\"NUKTO\";",
			};
			// This is the LINQ Contains overload with an explicit comparer, so the set is scanned
			// linearly with ordinal comparison rather than hashed.
			if (headers.Contains(rows[0], StringComparer.Ordinal))
				return true;

			return false;
		}

		/// <summary>
		/// Returns null when there is no data row or when CSV parsing logged new errors. Otherwise
		/// it returns one entry per distinct header, followed by the preloaded society. Licencees,
		/// licencors and works are reachable only through those headers.
		/// </summary>
		public List<ItemBase> Do(List<string> rows, Log log, BackgroundWorker worker = null)
		{
			if (rows == null || rows.Count < 2)
				return null;

			// Only the increase in errors across the parse matters, so errors already in the log
			// before this call do not cause a rejection.
			var logNumberOfErros = log.CountByType(EnumLogLevel.Error);

			var parsedFile = CsvParser.Parse<GemaEaAusland2019CsvStructure>(rows, EA_Base.SEP.ToCharArray(),
				true, true, log);

			if (logNumberOfErros < log.CountByType(EnumLogLevel.Error))
				return null;
			
			// worker fortschritt
			int total = parsedFile.Count;
			// Progress is counted per parsed row and reported only when the rounded percentage
			// changes, which limits ReportProgress to at most about 101 calls.
			int curPercent = 0;
			int curPos = 0;

			// Ergebnis cachen
			var equalityCompGemaEaAuslandHeader = new EqualityComparerGemaEaAusland();
			// These comparers define what counts as the same header, licencee or licencor. Their
			// field lists decide how rows are merged, so adding a field to a model without adding
			// it to the comparer merges rows that differ only in that field.
			var equalityCompGemaEaAuslandLicencee = new EqualityComparerGemaEaAuslandLicencee();
			var equalityCompGemaEaAuslandLicencor = new EqualityComparerGemaEaAuslandLicencor();

			// Ergebnis objekt.
			var statement = new Dictionary<GemaEaAusland, Dictionary<GemaEaAuslandLicencee, HashSet<GemaEaAuslandLicencor>>>(equalityCompGemaEaAuslandHeader);

			// The cache is keyed by society code. The first row that brings a code fixes the name
			// of that society, and later rows with the same code reuse the instance even if their
			// name column differs.
			var societyCache = new Dictionary<int, CopyrightCollectingSociety>();
			
			var gemaSociety = new CopyrightCollectingSociety("GEMA");
			gemaSociety.SocietyCode = 35;
			societyCache.Add(gemaSociety.SocietyCode.Value, gemaSociety);

			foreach (var parsedLine in parsedFile)
			{
				// fortschritt
				if (worker != null)
				{
					curPos++;
					// Convert.ToInt32 rounds halves to even. For example, with 200 rows, row 1
					// gives 0.5, which rounds to 0 and is not reported, while row 3 gives 1.5,
					// which rounds to 2.
					int newPercent = Convert.ToInt32((Convert.ToDouble(curPos) / Convert.ToDouble(total)) * 100);

					if (newPercent != curPercent)
					{
						curPercent = newPercent;
						worker.ReportProgress(curPercent);
					}
				}

				// Each row builds fresh objects. The lookups below swap them for the equal
				// instances already stored, so that children are added to the objects that end up
				// in the result.
				GemaEaAusland header = GetHeaderFromRow(parsedLine, gemaSociety, log);
				GemaEaAuslandLicencee licencee = GetLicencee(parsedLine, societyCache, log);
				GemaEaAuslandLicencor licencor = GetLicencor(parsedLine, log);
				GemaEaAuslandWork work = GetWorkFromRow(parsedLine, log);

				Dictionary<GemaEaAuslandLicencee, HashSet<GemaEaAuslandLicencor>> headerData;

				// When an equal header already exists, the branch below copies the keys into a
				// temporary set and uses its TryGetValue to replace the local header with the
				// stored key object. Without this, the licencee would be added to a throwaway
				// header.
				if (!statement.TryGetValue(header, out headerData))
				{
					headerData = new Dictionary<GemaEaAuslandLicencee, HashSet<GemaEaAuslandLicencor>>(equalityCompGemaEaAuslandLicencee);
					statement.Add(header, headerData);
				}
				else
				{
					// mirrow reference in passed statement
					statement.Keys.ToHashSet(equalityCompGemaEaAuslandHeader).TryGetValue(header, out header);
				}

				HashSet<GemaEaAuslandLicencor> licenceeData;
				// A new licencee is linked into header.Licencees and gets an empty licencor set.
				// An existing one is swapped for the stored key instance in the same way as the
				// header, so new licencors land on the object the header already references.
				if (!headerData.TryGetValue(licencee, out licenceeData))
				{
					header.Licencees.Add(licencee);
					licenceeData = new HashSet<GemaEaAuslandLicencor>(equalityCompGemaEaAuslandLicencor);
					headerData.Add(licencee, licenceeData);
				}
				else
				{
					// mirrow reference in passed statement
					headerData.Keys.ToHashSet(equalityCompGemaEaAuslandLicencee).TryGetValue(licencee, out licencee);
				}

				GemaEaAuslandLicencor licencorData;
				// HashSet.TryGetValue returns the stored equal element, so the local licencor is
				// replaced by the instance already linked into licencee.Licencors before the work
				// is added.
				if (!licenceeData.TryGetValue(licencor, out licencorData))
				{
					licencee.Licencors.Add(licencor);
					licenceeData.Add(licencor);
				}
				else
				{
					// mirrow reference in passed statement
					licencor = licencorData;
				}

				// Works are not compared at all. Every row contributes its own work object to the
				// licencor it was merged into.
				licencor.Works.Add(work);
			}

			// Rückgabe
			var retVal = new List<ItemBase>();

			foreach (var statementKey in statement.Keys)
				retVal.Add(statementKey);

			// Only the preloaded code-35 society is appended. Societies created for other codes
			// are reachable only through each licencee's BillingSociety.
			retVal.Add(gemaSociety);
			return retVal;
		}

		/// <summary>
		/// Builds a one-line summary over every GemaEaAusland in the store: the number of distinct
		/// work keys and the summed amount for each currency.
		/// </summary>
		public string ResultStatus(ItemBaseDatastore dataStore)
		{
			var works = new HashSet<string>();
			var moneyEarned = new Dictionary<string, double>();
			foreach (var gemaEaAusland in dataStore.Get<GemaEaAusland>())
			{
				foreach(var licencee in gemaEaAusland.Licencees)
				{
					foreach(var licencor in licencee.Licencors)
					{
						foreach(var work in licencor.Works)
						{
							// The key is the work number, a hyphen, the version padded to three
							// digits, a pipe and the title. For example, number 1234, version 5
							// and title X give "1234-005 | X". Repeated rows for one work count
							// once here, but every row's amount is still summed below.
							works.Add(work.WorkNumber.ToString() + "-" + work.WorkVersionNumber.ToString("000") + " | " + work.WorkTitle);

							// Works with a blank currency are counted as works but add nothing to
							// the totals.
							if (!string.IsNullOrWhiteSpace(work.Currency))
							{
								if (moneyEarned.ContainsKey(work.Currency))
									moneyEarned[work.Currency] += work.Amount;
								else
									moneyEarned.Add(work.Currency, work.Amount);
							}
						}
					}
				}
			}

			string earned = string.Empty;

			// The format uses the current culture. For example, 1234.5 in EUR becomes "1,234.50
			// EUR, " under an English culture. The trailing separator left by the last entry is
			// then passed through Shorten(2).
			foreach (var currency in moneyEarned.Keys)
				earned += moneyEarned[currency].ToString("#,##0.00") + " " + currency + ", ";

			return "found " + works.Count.ToString() + " works that earned " + earned.Shorten(2);
		}

		#region private
		/// <summary>
		/// Every field set here feeds EqualityComparerGemaEaAusland, so rows that differ in the
		/// report number, section, period, original report number or original payment date become
		/// separate headers.
		/// </summary>
		private GemaEaAusland GetHeaderFromRow(GemaEaAusland2019CsvStructure row, CopyrightCollectingSociety gema, Log log)
		{
			var retVal = new GemaEaAusland(row.Abrechnungsnummer.ToString());

			// The approximate year from OZAT is used only when both usage dates are blank. If just
			// one of them is blank, that one goes to GetYearMonthDate, which logs a warning and
			// leaves that end of the period null.
			if (string.IsNullOrWhiteSpace(row.NutzungVon) &&
				string.IsNullOrWhiteSpace(row.NutzungBis))
			{
				retVal.Begin = ApproximateDateFromOzat(row.OriginalAbrechnungZahlungstermin, true, row.LineNumber, log);
				retVal.End = ApproximateDateFromOzat(row.OriginalAbrechnungZahlungstermin, false, row.LineNumber, log);
			}
			else
			{
				retVal.Begin = GetYearMonthDate(row.NutzungVon, true, row.LineNumber, log);
				retVal.End = GetYearMonthDate(row.NutzungBis, false, row.LineNumber, log);
			}

			retVal.ReportName = row.Abrechnungsnummer.ToString();
			
			// SPARTE 30 maps to GemaAuslandAR and 40 to GemaAuslandVR. Any other value logs a
			// warning and leaves the section notSet, so the row is still imported.
			switch (row.Abrechnungssparte)
			{
				case "30":
					retVal.Section = EnumCopyrightClearingCategory.GemaAuslandAR;
					break;
				case "40":
					retVal.Section = EnumCopyrightClearingCategory.GemaAuslandVR;
					break;
				default:
					log.Add("Unknown SPARTE: [" + row.Abrechnungssparte + "]", EnumLogLevel.Warning, LogMsgType.UnkownValue);
					retVal.Section = EnumCopyrightClearingCategory.notSet;
					break;
			}

			retVal.Society = gema;

			retVal.OriginalPaymentDate = GetYearMonthDayDate(row.OriginalAbrechnungZahlungstermin, row.LineNumber, log);

			retVal.OriginalReportName = row.OriginalAbrechnungsnummer.ToString();

			return retVal;
		}

		/// <summary>
		/// The string passed to the constructor combines the report number and the short name. The
		/// licencee comparer ignores it and matches on the short name, name, TIS code, internal
		/// identifier and billing society instead.
		/// </summary>
		private GemaEaAuslandLicencee GetLicencee(GemaEaAusland2019CsvStructure row, Dictionary<int, CopyrightCollectingSociety> societyCache, Log log)
		{
			var retVal = new GemaEaAuslandLicencee(row.Abrechnungsnummer.ToString() + " | " + row.KurznameLizenznehmer);

			CopyrightCollectingSociety society;

			// Taking the society from the cache gives rows with the same code the same object, so
			// the BillingSociety check in the licencee comparer sees that instance on both sides.
			// A row with code 35 receives the preloaded society.
			if (!societyCache.TryGetValue(row.CodeAbrechnendeGesellschaft, out society))
			{
				society = new CopyrightCollectingSociety(row.NameAbrechnendeGesellschaft);
				society.SocietyCode = row.CodeAbrechnendeGesellschaft;

				societyCache.Add(society.SocietyCode.Value, society);
			}

			retVal.BillingSociety = society;

			retVal.InternalIdentifier = row.InternesAbrechnungskennzeichen;
			retVal.LicenceeName = row.Lizenznehmer;
			retVal.ShortName = row.KurznameLizenznehmer;
			retVal.TisCode = row.TisVerkaufsland;

			retVal.DistributionCategory = row.DistributionCategory.ToString();

			return retVal;
		}
		
		/// <summary>
		/// The licencor comparer matches on the Y and H account numbers, their names and the role.
		/// The same account under two different licencees therefore stays two separate objects,
		/// because each licencee has its own set.
		/// </summary>
		private GemaEaAuslandLicencor GetLicencor(GemaEaAusland2019CsvStructure row, Log log)
		{
			var retVal = new GemaEaAuslandLicencor(row.Abrechnungsnummer.ToString() + " | " + row.KurznameLizenznehmer + " | " + row.NameHauptKontonummer);

			retVal.Hkto = row.HauptKontonummer;
			retVal.HktoName = row.NameHauptKontonummer;
			retVal.Role = row.Beteiligtenrolle;
			retVal.Ykto = row.UeberKontonummer;
			retVal.YktoName = row.NameUeberKontonummer;
			return retVal;
		}

		private GemaEaAuslandWork GetWorkFromRow(GemaEaAusland2019CsvStructure row, Log log)
		{
			var retVal = new GemaEaAuslandWork(row.Abrechnungsnummer.ToString() + " | " + row.KurznameLizenznehmer + " | " + row.NameHauptKontonummer + " | " + row.Titel);

			// The share amount takes its sign from VORZ. For example, 12.5 with "D" becomes -12.5,
			// while with "C" or a blank value it stays 12.5.
			retVal.Amount = row.Anteilbetrag * GetSign(row.VorzeichenAnteilbetrag, log);
			retVal.ArrangerName = row.Bearbeiter;
			retVal.ComposerName = row.Komponist;
			retVal.Currency = row.Waehrung;
			retVal.Share = row.Share;
			retVal.WorkNumber = row.Werknummer;
			retVal.WorkTitle = row.Titel;
			retVal.WorkVersionNumber = row.Werkfassung;
			retVal.DistributionCategoryOfAffiliateSociety = row.DistributionCategory;

			return retVal;
		}

		/// <summary>
		/// Parses a YYYYMM value into the first day of the month when start is true and the last
		/// day when it is false. For example, "202402" as an end date gives 29 February 2024. Any
		/// value that is not exactly six characters, or that fails to parse, is logged as a warning
		/// and yields null instead of stopping the import.
		/// </summary>
		private DateTimeValueWrapper GetYearMonthDate(string dateString, bool start, int rowNumber, Log log)
		{
			if (string.IsNullOrWhiteSpace(dateString) ||
				dateString?.Length != 6)
			{
				log.Add("Field " + (start? "PADB (Usage start date)" : "PADE (Usage end date)") + 
					" have to be 6 characters long and the format YYYYMM, but is [" + dateString + "] in row " + 
					rowNumber.ToString(), EnumLogLevel.Warning, LogMsgType.InputData);
				return null;
			}

			DateTimeValueWrapper retVal = null;

			try
			{
				var jahr = Convert.ToInt32(dateString.Substring(0, 4));
				var monat = Convert.ToInt32(dateString.Substring(4));
				// An out-of-range month such as "202413" throws either here or in the DateTime
				// constructor, and the catch below turns that into a warning and a null result.
				var tag = start ? 1 : DateTime.DaysInMonth(jahr, monat);

				var date = new DateTime(jahr, monat, tag);

				retVal = new DateTimeValueWrapper(date, null);
			}
			catch (Exception ex)
			{
				log.Add("Field " + (start ? "PADB (Usage start date)" : "PADE (Usage end date)") + 
					" has to have the format YYYYMM, but is [" + dateString + "] in row " + rowNumber.ToString() +
					". Error message: " + ex.Message, EnumLogLevel.Warning, LogMsgType.InputData);
				return null;
			}

			return retVal;
		}

		/// <summary>
		/// Parses a full YYYYMMDD value, so "20190315" gives 15 March 2019. An impossible date such
		/// as "20190230" throws in the DateTime constructor and is returned as null with a warning.
		/// </summary>
		private DateTimeValueWrapper GetYearMonthDayDate(string dateString, int rowNumber, Log log)
		{
			if (string.IsNullOrWhiteSpace(dateString) ||
				dateString?.Length != 8)
			{
				log.Add("Field OZAT (Original billing day) have to be 8 characters long and the format YYYYMMDD, but is [" + dateString + "] in row " +
					rowNumber.ToString(), EnumLogLevel.Warning, LogMsgType.InputData);
				return null;
			}

			DateTimeValueWrapper retVal = null;
			try
			{
				var jahr = Convert.ToInt32(dateString.Substring(0, 4));
				var monat = Convert.ToInt32(dateString.Substring(4, 2));
				var tag = Convert.ToInt32(dateString.Substring(6, 2));

				var date = new DateTime(jahr, monat, tag);

				retVal = new DateTimeValueWrapper(date, null);
			}
			catch (Exception ex)
			{
				log.Add("Field OZAT (Original billing day) has to have the format YYYYMM, but is [" + dateString + "] in row " + rowNumber.ToString() +
					". Error message: " + ex.Message, EnumLogLevel.Warning, LogMsgType.InputData);
				return null;
			}

			return retVal;
		}

		/// <summary>
		/// Only the first four characters are read. For example, "20190315" gives 1 January 2019 as
		/// the start and 31 December 2019 as the end. The month and day digits still count toward
		/// the required length of eight, but they are not checked.
		/// </summary>
		private DateTimeValueWrapper ApproximateDateFromOzat(string originalAbrechnungZahlungstermin, bool start, int rowNumber, Log log)
		{
			if (string.IsNullOrWhiteSpace(originalAbrechnungZahlungstermin) ||
				originalAbrechnungZahlungstermin?.Length != 8)
			{
				log.Add("Field OZAT (Original Billing Date) have to be 8 characters long and the format YYYYMMDD, but is [" + originalAbrechnungZahlungstermin + "] in row " +
					rowNumber.ToString(), EnumLogLevel.Warning, LogMsgType.InputData);
				return null;
			}

			DateTimeValueWrapper retVal = null;

			try
			{
				var jahr = Convert.ToInt32(originalAbrechnungZahlungstermin.Substring(0, 4));
				var monat = start ? 1 : 12;
				var tag = start ? 1 :  DateTime.DaysInMonth(jahr, monat);

				var date = new DateTime(jahr, monat, tag);

				retVal = new DateTimeValueWrapper(date, null);
			}
			catch (Exception ex)
			{
				log.Add("Field OZAT (Original Billing Date) has to have the format YYYYMMDD, but is [" + originalAbrechnungZahlungstermin + "] in row " + rowNumber.ToString() +
					". Error message: " + ex.Message, EnumLogLevel.Warning, LogMsgType.InputData);
				return null;
			}

			return retVal;
		}

		/// <summary>
		/// Maps VORZ to a multiplier. A blank value or "C", in any case, gives +1 and "D" gives -1.
		/// Any other value is logged as a warning and treated as +1, so the amount keeps its sign.
		/// </summary>
		private double GetSign(string vorzeichenAnteilbetrag, Log log)
		{
			if (string.IsNullOrWhiteSpace(vorzeichenAnteilbetrag) ||
				vorzeichenAnteilbetrag.Equals("C", StringComparison.OrdinalIgnoreCase))
				return 1d;
			else if (vorzeichenAnteilbetrag.Equals("D", StringComparison.OrdinalIgnoreCase))
				return -1d;
			else
			{
				log.Add("Unknown Vorzeichen Anteilbetrag [" + vorzeichenAnteilbetrag + "].", EnumLogLevel.Warning, LogMsgType.UnkownValue);
				return 1d;
			}
		}

		/// <summary>
		/// Decides which rows share a header in Do. Two nulls are equal, and a field that is null
		/// on only one side makes the headers unequal.
		/// </summary>
		class EqualityComparerGemaEaAusland : IEqualityComparer<GemaEaAusland>
		{
			public bool Equals(GemaEaAusland x, GemaEaAusland y)
			{
				if (x == null && y == null)
					return true;

				if (x == null || y == null)
					return false;

				if (!x.Section.Equals(y.Section))
					return false;

				// When both sides are null the check is skipped. When only x is null, the
				// null-conditional yields null, the ?? turns it into false, and the negation then
				// returns false.
				if ((x.ReportName != null || y.ReportName != null) && !(x.ReportName?.Equals(y.ReportName) ?? false))
					return false;

				if ((x.Society != null || y.Society != null) && !(x.Society?.Equals(y.Society) ?? false))
					return false;

				// The dates are compared by the values inside their wrappers, not by wrapper
				// identity.
				if ((x.Begin != null || y.Begin != null) && !(x.Begin?.Value.Equals(y.Begin?.Value) ?? false))
					return false;

				if ((x.End != null || y.End != null) && !(x.End?.Value.Equals(y.End?.Value) ?? false))
					return false;

				if ((x.OriginalReportName != null || y.OriginalReportName != null) && !(x.OriginalReportName?.Equals(y.OriginalReportName) ?? false))
					return false;

				if ((x.OriginalPaymentDate != null || y.OriginalPaymentDate != null) && !(x.OriginalPaymentDate?.Value.Equals(y.OriginalPaymentDate?.Value) ?? false))
					return false;

				return true;
			}

			/// <summary>
			/// The hash starts at 17 and multiplies by 23 for each field, the same fields that
			/// Equals compares.
			/// </summary>
			public int GetHashCode(GemaEaAusland obj)
			{
				if (obj == null)
					return 0;

				int hash = 17;

				hash = hash * 23 + obj.Section.GetHashCode();
				hash = hash * 23 + obj.ReportName?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.Society?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.Begin?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.End?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.OriginalReportName?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.OriginalPaymentDate?.GetHashCode() ?? 0;

				return hash;
			}
		}

		/// <summary>
		/// Decides which rows share a licencee under one header. The same null rules as the header
		/// comparer apply to each field.
		/// </summary>
		class EqualityComparerGemaEaAuslandLicencee : IEqualityComparer<GemaEaAuslandLicencee>
		{
			public bool Equals(GemaEaAuslandLicencee x, GemaEaAuslandLicencee y)
			{
				if (x == null && y == null)
					return true;

				if (x == null || y == null)
					return false;

				if ((x.ShortName != null || y.ShortName != null) && !(x.ShortName?.Equals(y.ShortName) ?? false))
					return false;

				if ((x.LicenceeName != null || y.LicenceeName != null) && !(x.LicenceeName?.Equals(y.LicenceeName) ?? false))
					return false;

				if ((x.TisCode != null || y.TisCode != null) && !(x.TisCode?.Equals(y.TisCode) ?? false))
					return false;

				if ((x.InternalIdentifier != null || y.InternalIdentifier != null) && !(x.InternalIdentifier?.Equals(y.InternalIdentifier) ?? false))
					return false;

				if ((x.BillingSociety != null || y.BillingSociety != null) && !(x.BillingSociety?.Equals(y.BillingSociety) ?? false))
					return false;

				return true;
			}

			public int GetHashCode(GemaEaAuslandLicencee obj)
			{
				if (obj == null)
					return 0;

				int hash = 17;

				hash = hash * 23 + obj.ShortName?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.LicenceeName?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.TisCode?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.InternalIdentifier?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.BillingSociety?.GetHashCode() ?? 0;

				return hash;
			}
		}

		/// <summary>
		/// Decides which rows share a licencor under one licencee. Ykto, Hkto and Role are checked
		/// with != true, which treats a null result from the null-conditional as a mismatch, just
		/// like the ?? false form used for the names.
		/// </summary>
		class EqualityComparerGemaEaAuslandLicencor : IEqualityComparer<GemaEaAuslandLicencor>
		{
			public bool Equals(GemaEaAuslandLicencor x, GemaEaAuslandLicencor y)
			{
				if (x == null && y == null)
					return true;

				if (x == null || y == null)
					return false;

				if ((x.Ykto != null || y.Ykto != null) && x.Ykto?.Equals(y.Ykto) != true)
					return false;

				if ((x.Hkto != null || y.Hkto != null) && x.Hkto?.Equals(y.Hkto) != true)
					return false;

				if ((x.HktoName != null || y.HktoName != null) && !(x.HktoName?.Equals(y.HktoName) ?? false))
					return false;

				if ((x.YktoName != null || y.YktoName != null) && !(x.YktoName?.Equals(y.YktoName) ?? false))
					return false;

				if ((x.Role != null || y.Role != null) && x.Role?.Equals(y.Role) != true)
					return false;

				return true;
			}

			public int GetHashCode(GemaEaAuslandLicencor obj)
			{
				if (obj == null)
					return 0;

				int hash = 17;

				hash = hash * 23 + obj.Ykto?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.Hkto?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.HktoName?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.YktoName?.GetHashCode() ?? 0;
				hash = hash * 23 + obj.Role?.GetHashCode() ?? 0;

				return hash;
			}
		}
		#endregion

	}
}
