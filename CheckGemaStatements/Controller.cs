/*
 * Runs a step-by-step WPF workflow that checks reported concerts against imported GEMA-NA
 * statements and writes complaint files for concerts that the statements do not cover. Concerts
 * come in through a chosen importer plugin and statements through a parser plugin, and each set is
 * held in its own ItemBaseDatastore. The check runs on a BackgroundWorker, and its results are
 * shown per artist, where the user can match, exclude or include concerts. Every screen change is
 * published through DisplayControl, and the host window places the control. Init must run before
 * anything that uses the persistence manager, and Exit writes all persisted data back.
 */
using CheckGemaStatements.BusinessLogic;
using CheckGemaStatements.Models;
using CheckGemaStatements.Persistence;
using CheckGemaStatements.Views;
using CheckGemaStatementsLib;
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin;
using GalsaLin.CSV;
using GalsaLin.Events;
using GalsaLin.Logging;
using GemaStatementParser;
using GemaStatementParser.Converter;
using MBDM_PluginContract;
using BelnoLin;
using BelnoLin.Classes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CheckGemaStatements
{
	/// <summary>
	/// Singleton that owns the workflow state, the cached step controls and the persistence
	/// manager. Every step change sets CurrentState and then refreshes the help text through
	/// UpdateUserHelp.
	/// </summary>
	public class Controller
	{
		/// <summary>
		/// Raised only when the state actually changes, because the CurrentState setter returns
		/// early when the value is the same.
		/// </summary>
		public event EventHandler<EventArgs<State>> StateChanged;
		/// <summary>
		/// Carries the control that the host should show for the current step.
		/// </summary>
		public event EventHandler<EventArgs<UserControl>> DisplayControl;
		public event EventHandler<EventArgs<int>> ConcertlistImportDone;
		/// <summary>
		/// Carries the total number of performances over all converted statement events, not the
		/// number of events; ConcertlistImportDone carries the event count instead.
		/// </summary>
		public event EventHandler<EventArgs<int>> GemaNaImportDone;
		/// <summary>
		/// Key is the worker's progress message (UserState as text), and Value is the percentage.
		/// </summary>
		public event EventHandler<EventArgs<KeyValuePair<string, int>>> ReportCheckProgress;
		public event EventHandler CheckFinished;
		/// <summary>
		/// The bool is the result of CheckConfiguration when sent from UpdateConfiguration, or the
		/// UI's own flag when forwarded from ConfigureCheck.
		/// </summary>
		public event EventHandler<EventArgs<bool>> ConfigurationUpdated;
		public event EventHandler<EventArgs<string>> UpdateUserHelpText;

		/// <summary>
		/// Assigned when the user picks an importer; the selection handler moves the
		/// ReadyStateChange subscription to the new plugin.
		/// </summary>
		public IMBDM_Import LivePerformancesPlugin { get; private set; }

		/// <summary>
		/// Created lazily once in DisplayGemaStatementImport and reused afterwards, so earlier
		/// parser state stays across visits to step 2.
		/// </summary>
		public IMBDM_Import GemaStatementsPlugin { get; private set; }

		/// <summary>
		/// Null until a check completes; it is cleared again on step 3 or step 4 navigation and
		/// whenever an import fails.
		/// </summary>
		public List<CheckGemaNaResultItem> CheckResults { get; private set; }

		public State CurrentState
		{
			get => _currentState;
			set
			{
				if (_currentState == value) return;
				_currentState = value;
				StateChanged?.Invoke(this, new EventArgs<State>(_currentState));
			}
		}

		/// <summary>
		/// The persistence manager is not created here; Init supplies it.
		/// </summary>
		private Controller()
		{
			_concerlistPluginFolder = "ConcertlistPlugins";
			_dataReportedConcerts = new ItemBaseDatastore();
			_dataGemaStatements = new ItemBaseDatastore();
		}

		/// <summary>
		/// Double-checked locking: the volatile field is read without the lock, and only the first
		/// caller pays for the lock and creates the instance.
		/// </summary>
		public static Controller Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (syncRoot)
					{
						if (_instance == null)
							_instance = new Controller();
					}
				}
				return _instance;
			}
		}
		/// <summary>
		/// Must be called once before navigation, because most steps and CheckConfiguration
		/// dereference _persistanceManager.
		/// </summary>
		public void Init(Log log)
		{
			_persistanceManager = new PersistenceManager(log);
			DisplayConcertlistImporterSelector();
		}

		/// <summary>
		/// Pulls the latest values from the configuration UI first, so WriteAllFiles stores them.
		/// </summary>
		public void Exit(Log log)
		{
			UpdateConfiguration();
			_persistanceManager.WriteAllFiles(log);
		}

		/// <summary>
		/// Returns to an already chosen importer's view, which keeps its loaded data; the selector
		/// appears only when no plugin has been picked.
		/// </summary>
		public void NavigationToStep1()
		{
			UpdateConfiguration();
			if (LivePerformancesPlugin == null)
				DisplayConcertlistImporterSelector();
			else DisplayConcertlistImportPlugin();
		}

		public void NavigationToStep2()
		{
			UpdateConfiguration();
			DisplayGemaStatementImport();
		}

		/// <summary>
		/// Drops the old results and the cached overview control, so the next finished check builds
		/// a fresh overview.
		/// </summary>
		public void NavigationToStep3()
		{
			CheckResults = null;
			_artistOverviewList = null;
			_resultOverviewControl = null;
			UpdateConfiguration();
			DisplayConfigureCheck();
		}

		public void NavigationToStep4()
		{
			UpdateConfiguration();
			// UpdateConfiguration has already discarded the configuration UI at this point, so
			// CheckConfiguration judges the stored configuration only.
			if (_dataReportedConcerts.Count<LiveMusicEvent>() == 0 || _dataGemaStatements.Count<LiveMusicEvent>() == 0 || !CheckConfiguration())
				MessageBox.Show("You can only start with the check when you have successfully loaded your concertlists and GEMA-NA statements and have a valid configuration");
			else
			{
				CheckResults = null;
				_artistOverviewList = null;
				_resultOverviewControl = null;
				ExecuteCheck();
			}
		}

		/// <summary>
		/// Mirrors IsNextStepAvailable; the configure branch goes through NavigationToStep4, which
		/// checks the data counts again, and in the finished state "next" means writing the
		/// complaint.
		/// </summary>
		public void NextStep()
		{
			if (this.CurrentState == State.State_ImportConcertlists
				&& this._dataReportedConcerts.Count<LiveMusicEvent>() > 0)
				DisplayGemaStatementImport();
			else if (this.CurrentState == State.State_GemaStatements
				&& this._dataGemaStatements.Count<LiveMusicEvent>() > 0)
				DisplayConfigureCheck();
			else if (this.CurrentState == State.State_ConfigureCheck && CheckConfiguration())
				this.NavigationToStep4();
			else if (this.CurrentState == State.State_CheckFinished) 
				this.CreateComplaint();
		}

		/// <summary>
		/// Calling CheckConfiguration here also copies the open configuration UI's values into the
		/// stored configuration, so merely reading this property can change saved settings.
		/// </summary>
		public bool IsNextStepAvailable
		{
			get
			{
				if (this.CurrentState == State.State_ImportConcertlists && this._dataReportedConcerts.Count<LiveMusicEvent>() > 0)
					return true;
				else if (this.CurrentState == State.State_GemaStatements && this._dataGemaStatements.Count<LiveMusicEvent>() > 0)
					return true;
				else if (this.CurrentState == State.State_ConfigureCheck && CheckConfiguration() && this._dataReportedConcerts.Count<LiveMusicEvent>() > 0 && this._dataGemaStatements.Count<LiveMusicEvent>() > 0)
					return true;
				else if (this.CurrentState == State.State_CheckFinished)
					return true;
				else
					return false;
			}
		}
		/// <summary>
		/// On success the plugin's objects replace the reported concerts. On failure all data that
		/// depends on them is dropped and the selector is shown again. The event fires in both
		/// cases, with 0 after a failure.
		/// </summary>
		private void LivePerformancesPlugin_ReadyStateChangeHandler(object sender, EventArgs<bool> e)
		{
			if (e.theArgument)
				ReadConcertlistImporterResult();
			else
			{
				_dataReportedConcerts.Clear();
				CheckResults = null;
				_artistOverviewList = null;
				_resultOverviewControl = null;
				DisplayConcertlistImporterSelector();
			}
			ConcertlistImportDone?.Invoke(this, new EventArgs<int>(_dataReportedConcerts.Count<LiveMusicEvent>()));
			UpdateUserHelp();
		}

		/// <summary>
		/// Unlike the concert-list handler, a failure here clears the data but does not change the
		/// displayed step.
		/// </summary>
		private void GemaStatementsPlugin_ExtractionFinishedHandler(object sender, EventArgs<bool> e)
		{
			if (e.theArgument)
				ReadGemaNaImporterResult();
			else
			{
				_dataGemaStatements.Clear();
				CheckResults = null;
				_artistOverviewList = null;
				_resultOverviewControl = null;
			}
			var count = 0;
			// Sums performances per event; for example, two events with 3 and 2 performances
			// report 5.
			foreach (var liveMusicEvent in _dataGemaStatements.Get<LiveMusicEvent>()) count += liveMusicEvent.Performances.Count;
			GemaNaImportDone?.Invoke(this, new EventArgs<int>(count));
			UpdateUserHelp();
		}

		/// <summary>
		/// Detaching from the previous plugin first keeps one import from firing the handler for a
		/// plugin that is no longer selected.
		/// </summary>
		private void ConcertlistImporterSelector_SelectedHandler(object sender, EventArgs<IMBDM_Import> e)
		{
			if (LivePerformancesPlugin != null) LivePerformancesPlugin.ReadyStateChange -= LivePerformancesPlugin_ReadyStateChangeHandler;
			LivePerformancesPlugin = e.theArgument;
			LivePerformancesPlugin.ReadyStateChange += LivePerformancesPlugin_ReadyStateChangeHandler;
			DisplayConcertlistImportPlugin();
		}

		/// <summary>
		/// Unsubscribes from the detail view before going back, because DisplayCheckerResult
		/// discards it and the next artist gets a newly wired instance.
		/// </summary>
		private void ArtistDetailBack2OverviewHandler(object sender, EventArgs e)
		{
			var theSender = sender as Result_DisplayArtistDetail;
			if (theSender != null)
			{
				theSender.Back2Overview -= ArtistDetailBack2OverviewHandler;
				theSender.MatchConcert -= MatchConcertHandler;
				theSender.IncludeConcert -= IncludeConcertHandler;
				theSender.ExcludeConcert -= ExcludeConcertHandler;
			}
			DisplayCheckerResult();
		}

		private void ConfigurationSelectionChangedHandler(object sender, EventArgs<bool> e)
		{
			ConfigurationUpdated?.Invoke(this, e);
		}

		/// <summary>
		/// A new selector and a new log are created on every visit, so importer load messages come
		/// from this call only.
		/// </summary>
		private void DisplayConcertlistImporterSelector()
		{
			var log = new Log();
			ConcertlistSelector displayElem = new ConcertlistSelector();
			displayElem.ImporterSelected += ConcertlistImporterSelector_SelectedHandler;
			displayElem.Init(log);
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(displayElem));
			CurrentState = State.State_SelectConcertlistImporter;
			log.ShowLogWindow(false);
			UpdateUserHelp();
		}

		private void DisplayConcertlistImportPlugin()
		{
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(LivePerformancesPlugin.View));
			CurrentState = State.State_ImportConcertlists;
			UpdateUserHelp();
		}

		/// <summary>
		/// Replaces the stored reported concerts wholesale instead of adding to them.
		/// </summary>
		private void ReadConcertlistImporterResult()
		{
			_dataReportedConcerts.Clear();
			foreach (var theObj in LivePerformancesPlugin.ImportedObjects) _dataReportedConcerts.Add(theObj);
		}

		private void ReadGemaNaImporterResult()
		{
			// Stored merges are re-applied with save=false after conversion, because the fresh
			// conversion lost them and they must not be added to persistence a second time.
			CreateConcertsFromGemaNA(GemaStatementsPlugin.ImportedObjects);
			foreach (var e in _persistanceManager.GemaConcertMerges.GetItems()) MergeConcerts(e, false);
		}

		/// <summary>
		/// Converts only the GemaNaU items into live music events, performances, artists and works
		/// through one converter manager, which collects everything in its Data. The result then
		/// replaces the statement store.
		/// </summary>
		private void CreateConcertsFromGemaNA(IEnumerable<ItemBase> naItems)
		{
			NaConverterManagerDataCache converterManager = new NaConverterManagerDataCache();
			var log = new Log();
			var trustee = converterManager.CreateCopyrightCollectingSociety("GEMA");
			foreach (var gemaNa in ItemBaseHelper.Instance.GetItemsOfType<GemaNaU>(naItems))
			{
				foreach (var naEvent in gemaNa.Events)
				{
					var liveMusicEvent = converterManager.CreateLiveMusicEvent(naEvent.Begin, naEvent.End, naEvent.PostalcodeAndCity, naEvent.NameOfVenue, naEvent.NameOfOrganiser, -1, log);
					// Events the converter rejects (null) are skipped together with all their
					// performances.
					if (liveMusicEvent != null)
					{
						liveMusicEvent.Segment = naEvent.Segment;

						foreach (var naPerformance in naEvent.Performances)
						{
							var artist = converterManager.CreateArtist(naPerformance.NameOfBand);
							var perf = converterManager.CreateLivePerformance(artist, liveMusicEvent, naPerformance.StartTime);
							if (perf != null)
							{
								// Keeps any bandleader or setlist already present on the returned
								// performance and fills only missing ones.
								perf.BandLeader = perf.BandLeader ?? converterManager.CreateArtistPerson(naPerformance.NameOfBandleader);
								perf.Setlist = perf.Setlist ?? new Setlist($"setlist for {perf.Display}");

								foreach (var work in naPerformance.Works)
								{
									// A work line with Count 3 adds three Work entries to the
									// setlist. A missing work or version number becomes 0 through
									// GetValueOrDefault.
									for (var i = 0; i < work.Count; i++)
									{
										var w = converterManager.CreateWork(work.WorkTitle, work.WorkNumber.GetValueOrDefault(), work.WorkVersionNumber.GetValueOrDefault(), artist, work.NameOfComposer, work.NameOfArranger, trustee);
										perf.Setlist.Works.Add(w);
									}
								}
							}
						}
					}
				}
			}
			_dataGemaStatements.Clear();
			_dataGemaStatements.Add(converterManager.Data);
		}

		private void DisplayGemaStatementImport()
		{
			// The parser plugin and its handler are set up only once, so the handler is never
			// attached twice.
			if (GemaStatementsPlugin == null)
			{
				GemaStatementsPlugin = new GemaStatementParserPlugin();
				GemaStatementsPlugin.ReadyStateChange += GemaStatementsPlugin_ExtractionFinishedHandler;
			}
			CurrentState = State.State_GemaStatements;
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(GemaStatementsPlugin.View));
			UpdateUserHelp();
		}

		private void DisplayConfigureCheck()
		{
			// The configuration control stays cached until UpdateConfiguration sets it to null.
			// Init still runs on every visit with the current concerts and the stored
			// configuration.
			if (_configureCheckUI == null)
			{
				_configureCheckUI = new ConfigureCheck();
				_configureCheckUI.ExportForeignCountries += ExportForeignCountriesHandler;
				_configureCheckUI.ConfigurationUpdated += ConfigurationSelectionChangedHandler;
			}
			_configureCheckUI.Init(_dataReportedConcerts, _persistanceManager.Configuration);
			CurrentState = State.State_ConfigureCheck;
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(_configureCheckUI));
			UpdateUserHelp();
		}

		/// <summary>
		/// UpdateConfiguration saves and discards the configuration UI first, so the return after
		/// export or cancel builds a fresh one.
		/// </summary>
		private void ExportForeignCountriesHandler(object sender, EventArgs e)
		{
			UpdateConfiguration();
			CurrentState = State.State_ExportForeignReportedShows;
			var foreignCountrylist = new ExportForeignReportedShows();
			foreignCountrylist.Init(_dataReportedConcerts);
			foreignCountrylist.DoExport += ExportForeignShowsHandler;
			foreignCountrylist.Canceled += ExportForeignShowsCanceledHandler;
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(foreignCountrylist));
			UpdateUserHelp();
		}

		private void ExportForeignShowsCanceledHandler(object sender, EventArgs e)
		{
			DisplayConfigureCheck();
		}

		/// <summary>
		/// The pair's Value set and Key string are handed to ExportForeignCountries.Do, and
		/// afterwards the workflow returns to the configure step.
		/// </summary>
		private void ExportForeignShowsHandler(object sender, EventArgs<KeyValuePair<string, HashSet<string>>> e)
		{
			var log = new Log();
			ExportForeignCountries.Do(e.theArgument.Value, _dataReportedConcerts, e.theArgument.Key, log);
			log.ShowLogWindow(false);
			DisplayConfigureCheck();
		}

		/// <summary>
		/// The detail control is created and wired only when none exists, so coming back from the
		/// matcher shows the same artist. DisplayCheckerResult sets it to null so that the next
		/// artist gets a new one.
		/// </summary>
		private void DisplayArtistDetails()
		{
			CurrentState = State.State_DisplayConcertsOfArtist;
			if (_displayArtistDetailUI == null)
			{
				_displayArtistDetailUI = new Result_DisplayArtistDetail();
				_displayArtistDetailUI.Init(_currentDisplayedArtist, _persistanceManager.Configuration);
				_displayArtistDetailUI.Back2Overview += ArtistDetailBack2OverviewHandler;
				_displayArtistDetailUI.MatchConcert += MatchConcertHandler;
				_displayArtistDetailUI.ExcludeConcert += ExcludeConcertHandler;
				_displayArtistDetailUI.IncludeConcert += IncludeConcertHandler;
			}
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(_displayArtistDetailUI));
			UpdateUserHelp();
		}

		/// <summary>
		/// The overview control is reused between visits. After a detail view, only the row of the
		/// artist just shown is refreshed, and that artist is then forgotten.
		/// </summary>
		private void DisplayCheckerResult()
		{
			CurrentState = State.State_CheckFinished;
			if (_resultOverviewControl == null)
			{
				_resultOverviewControl = new Result_Overview();
				_resultOverviewControl.Init(_artistOverviewList, _checkerSourceData);
				_resultOverviewControl.DisplayArtistDetails += DisplayArtistDetailsHandler;
			}
			if (_currentDisplayedArtist != null)
			{
				_resultOverviewControl.UpdateArtist(_currentDisplayedArtist);
				_currentDisplayedArtist = null;
			}
			_displayArtistDetailUI = null;
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(_resultOverviewControl));
			UpdateUserHelp();
		}

		private void DisplayArtistDetailsHandler(object sender, EventArgs<Artist> e)
		{
			_currentDisplayedArtist = e.theArgument;
			DisplayArtistDetails();
		}

		/// <summary>
		/// Remembers the item being matched. The three matcher handlers depend on
		/// _currentResultItemMatching being set here.
		/// </summary>
		private void MatchConcertHandler(object sender, EventArgs<CheckGemaNaResultItem> e)
		{
			CurrentState = State.State_Match;
			_currentResultItemMatching = e.theArgument;
			var matcher = new ChosePossibleMatches();
			matcher.Init(e.theArgument, _checkerSourceData);
			matcher.NoMatch += Matcher_NoMatchHandler;
			matcher.SelectedMatch += Matcher_SelectedMatchHandler;
			matcher.BackToArtistDisplay += Matcher_BackToArtistDisplayHandler;
			DisplayControl?.Invoke(this, new EventArgs<UserControl>(matcher));
			UpdateUserHelp();
		}

		/// <summary>
		/// Inclusions and exclusions are written to persistence at once, without waiting for Exit.
		/// </summary>
		private void IncludeConcertHandler(object sender, EventArgs<ConcertMappingKey> e)
		{
			_persistanceManager.ExcludedConcerts.RemoveExcludedConcert(e.theArgument);
		}

		private void ExcludeConcertHandler(object sender, EventArgs<ConcertMappingKey> e)
		{
			_persistanceManager.ExcludedConcerts.AddExcludedConcert(e.theArgument);
		}

		private void Matcher_BackToArtistDisplayHandler(object sender, EventArgs e)
		{
			_currentResultItemMatching = null;
			DisplayArtistDetails();
		}

		/// <summary>
		/// The chosen hit is applied to the item before the mapping is stored, so the mapping
		/// records the updated statement event, performance and artist.
		/// </summary>
		private void Matcher_SelectedMatchHandler(object sender, EventArgs<PossibleHit> e)
		{
			_currentResultItemMatching.UpdateResultItem(e.theArgument);
			Instance.AddConcertMapping(_currentResultItemMatching);
			_currentResultItemMatching = null;
			DisplayArtistDetails();
		}

		/// <summary>
		/// Marks the item as having no fitting match and still stores it as a mapping, so the
		/// decision persists.
		/// </summary>
		private void Matcher_NoMatchHandler(object sender, EventArgs e)
		{
			_currentResultItemMatching.NoFittingMatch = true;
			_currentResultItemMatching.UpdateResultItem(null);
			Instance.AddConcertMapping(_currentResultItemMatching);
			_currentResultItemMatching = null;
			DisplayArtistDetails();
		}

		/// <summary>
		/// For the two import steps, the help text depends on which data sets are loaded and
		/// whether the configuration is valid.
		/// </summary>
		private void UpdateUserHelp()
		{
			switch (CurrentState)
			{
				case State.State_Init:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Start with importing your Concertlist and GEMA-NAs"));
					break;
				case State.State_SelectConcertlistImporter:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Select a fitting Concertlist Importer that matches the structure of your concertlists."));
					break;
				case State.State_ImportConcertlists:
					if (_dataReportedConcerts.Count<LiveMusicEvent>() == 0)
						UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Import your concert lists"));
					else
					{
						if (_dataGemaStatements.Count<LiveMusicEvent>() == 0)
							UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Next step is to import your GEMA-NA files"));
						else
						{
							// CheckConfiguration here also pushes any open configuration UI values
							// into the stored configuration.
							if (CheckConfiguration())
								UpdateUserHelpText?.Invoke(this, new EventArgs<string>("You can now start the check or review the Check Configuration"));
							else
								UpdateUserHelpText?.Invoke(this, new EventArgs<string>("The next step is to configure the Check."));
						}
					}
					break;
				case State.State_GemaStatements:
					if (_dataGemaStatements.Count<LiveMusicEvent>() == 0)
						UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Import your GEMA-NA files. Make sure to parse all selected files!"));
					else
					{
						if (_dataReportedConcerts.Count<LiveMusicEvent>() == 0)
							UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Next step is to import your Concertlists"));
						else
						{
							if (CheckConfiguration())
								UpdateUserHelpText?.Invoke(this, new EventArgs<string>("You can now start the check or review the Check Configuration"));
							else
								UpdateUserHelpText?.Invoke(this, new EventArgs<string>("The next step is to configure the Check."));
						}
					}
					break;
				case State.State_ConfigureCheck:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Configure the check and then start it! Here you may also create lists for all concerts outside Germany in your Concertlists."));
					break;
				case State.State_ExportForeignReportedShows:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Create lists for all concerts outside Germany in your Concertlists."));
					break;
				case State.State_CheckFinished:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>("The check is finished! You now may manually adapt the result if necessery or create the Complaints"));
					break;
				case State.State_DisplayConcertsOfArtist:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Check the concerts of your artist. If you need to manually match a concert, it is marked with red. To be able to create a complaint, no concert has to be marked red."));
					break;
				case State.State_Match:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>("Match a concert from the GEMA-NA. If there is no matching one, you can hit the [NO FITTING MATCH] button"));
					break;
				default:
					UpdateUserHelpText?.Invoke(this, new EventArgs<string>($"State [{CurrentState}] unknown. Inform the developer."));
					break;
			}
		}

		/// <summary>
		/// If preparation fails, no worker starts and the log shows the reasons. Otherwise the same
		/// log goes into the worker and is shown on completion.
		/// </summary>
		private void ExecuteCheck()
		{
			var log = new Log();
			_checkerSourceData = PrepareDataForCheck(log);
			if (_checkerSourceData != null)
			{
				var ced = new CheckExecutionData(_checkerSourceData, log);
				BackgroundWorker bgw = new BackgroundWorker();
				bgw.RunWorkerCompleted += CheckCompletedHandler;
				bgw.WorkerReportsProgress = true;
				bgw.ProgressChanged += CheckProgressChangedHandler;
				bgw.DoWork += CheckerDoHandler;
				bgw.RunWorkerAsync(ced);
			}
			log.ShowLogWindow(false);
		}

		/// <summary>
		/// Runs on the worker thread. e.Result is set before the check runs, so the completion
		/// handler receives the same object with its results filled in.
		/// </summary>
		private void CheckerDoHandler(object sender, DoWorkEventArgs e)
		{
			var cred = e.Argument as CheckExecutionData;
			if (cred != null)
			{
				var bgw = sender as BackgroundWorker;
				bgw.ReportProgress(0, "Starting check!");
				e.Result = cred;
				CheckGemaNA doer = new CheckGemaNA(cred.CheckerSourceData, bgw, cred.Log);
				cred.CheckGemaNaResultItems = doer.Do();
			}
		}

		private void CheckProgressChangedHandler(object sender, ProgressChangedEventArgs e)
		{
			// BackgroundWorker raises ProgressChanged on the context that started it, so listeners
			// receive this on the UI thread.
			ReportCheckProgress?.Invoke(this, new EventArgs<KeyValuePair<string, int>>(new KeyValuePair<string, int>(e.UserState.ToString(), e.ProgressPercentage)));
		}

		/// <summary>
		/// On error only a message box is shown, and CheckResults stays as it was. On success the
		/// results are stored, CheckFinished fires, and the artist list is built before
		/// DisplayCheckerResult uses it.
		/// </summary>
		private void CheckCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				MessageBox.Show(e.Error.GetBaseException().Message, "Error executing check", MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			var res = e.Result as CheckExecutionData;
			res.Log.ShowLogWindow(false);
			CheckResults = res.CheckGemaNaResultItems;
			CheckFinished?.Invoke(this, new EventArgs());
			CreateArtistOverviewList();
			DisplayCheckerResult();
		}

		/// <summary>
		/// Returns null when either store has no events or the reported data has no artist. Without
		/// a configured maximum date, the check runs up to December 31 of the previous year. The
		/// name list is the publisher list in publisher mode and the author list otherwise.
		/// </summary>
		private CheckerSourceData PrepareDataForCheck(Log log)
		{
			if (_dataGemaStatements.Count<LiveMusicEvent>() == 0)
			{
				log.Add("The imported GEMA statements does not contain any LiveMusicEvent. Please inform the developer of the app that parses the GEMA statements about this problem.", EnumLogLevel.ERROR, LogMessageType.InvalidInputData);
				return null;
			}

			if (_dataReportedConcerts.Count<LiveMusicEvent>() == 0)
			{
				log.Add("The imported live performances does not contain any LiveMusicEvent. Please inform the developer of the app that parses the live performances about this problem.", EnumLogLevel.ERROR, LogMessageType.InvalidInputData);
				return null;
			}

			if (_dataReportedConcerts.Count<Artist>() == 0)
			{
				log.Add("The imported live performances does not contain any Artist. Please inform the developer of the app that parses the live performances about this problem.", EnumLogLevel.ERROR, LogMessageType.InvalidInputData);
				return null;
			}

			return new CheckerSourceData(_dataGemaStatements.Get<LiveMusicEvent>(),
				_dataReportedConcerts.Get<LiveMusicEvent>(),
				_dataGemaStatements.Get<Artist>(),
				_dataReportedConcerts.Get<Artist>(),
				_persistanceManager.Configuration.Countries2Check,
				_persistanceManager.Configuration.MaxCheckDate.HasValue ? _persistanceManager.Configuration.MaxCheckDate.Value : new DateTime(DateTime.Now.Year - 1, 12, 31),
				_persistanceManager.ConcertMapping.Items,
				_persistanceManager.ExcludedConcerts.Items,
				_persistanceManager.Configuration.CheckMode,
				_persistanceManager.Configuration.CheckMode.Equals(CheckMode.CheckModePublisher) ? _persistanceManager.Configuration.AdministeredPublishers : _persistanceManager.Configuration.AdministeredAuthors,
				_persistanceManager.GemaConcertMerges.Items,
				_persistanceManager.Configuration.DontReportStrings);
		}

		/// <summary>
		/// Groups the results by reported artist into one overview item each; for example, five
		/// results spread over two artists give two items.
		/// </summary>
		private void CreateArtistOverviewList()
		{
			_artistOverviewList = new System.Collections.ObjectModel.ObservableCollection<DisplayArtistOverviewItem>();
			Dictionary<Artist, HashSet<CheckGemaNaResultItem>> dict = new Dictionary<Artist, HashSet<CheckGemaNaResultItem>>();
			foreach (var item in CheckResults)
			{
				if (!dict.Keys.Contains(item.ReportedArtist)) dict.Add(item.ReportedArtist, new HashSet<CheckGemaNaResultItem>());
				dict[item.ReportedArtist].Add(item);
			}
			foreach (var key in dict.Keys)
			{
				var display = new DisplayArtistOverviewItem(key, dict[key]);
				_artistOverviewList.Add(display);
			}
		}

		/// <summary>
		/// Only artists selected in the overview count. Their items that are NoFittingMatch or
		/// ReadyToComplain and not excluded become complaints. Items that are Ok or AlreadyCleared
		/// go into the fully accounted list. Other statuses are ignored.
		/// </summary>
		private void CreateComplaint()
		{
			var log = new Log();
			HashSet<Artist> artists = new HashSet<Artist>();
			if (_resultOverviewControl != null) foreach (var art in _resultOverviewControl.SelectedArtistItems) artists.Add(art.Artist);
			Dictionary<Artist, HashSet<CheckGemaNaResultItem>> dict = new Dictionary<Artist, HashSet<CheckGemaNaResultItem>>();
			var fullyAcc = new List<FullyAccountedListItem>();
			foreach (var resultItem in CheckResults)
				if (artists.Contains(resultItem.ReportedArtist))
				{
					if ((resultItem.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.NoFittingMatch
						|| resultItem.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.ReadyToComplain)
						&& !resultItem.Exclude)
					{
						HashSet<CheckGemaNaResultItem> hs = null;
						if (dict.TryGetValue(resultItem.ReportedArtist, out hs)) hs.Add(resultItem); else dict.Add(resultItem.ReportedArtist, new HashSet<CheckGemaNaResultItem> { resultItem });
					}
					else if (resultItem.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.Ok
						|| resultItem.ReportedLivePerformanceStatus == ReportedLivePerformanceStatus.AlreadyCleared)
					{
						FullyAccountedListItem li = new FullyAccountedListItem();
						li.Date = resultItem.ReportedEvent.Begin.OriginalValue;
						li.Artist = resultItem.ReportedArtist.Display;
						li.Eventname = resultItem.ReportedEvent.Display;
						li.Venue = GetAddressDisplay(resultItem.ReportedEvent.Venue);
						li.WorksCount = resultItem.ReportedPerformance.Setlist.Works.Count;
						fullyAcc.Add(li);
					}
				}
			// Fully accounted items alone do not produce any output; without a complaint item
			// nothing is written.
			if (dict.Count == 0)
				MessageBox.Show("Nothing to report. Please select artists with missing Gema statements", "No report written", MessageBoxButton.OK, MessageBoxImage.Information);
			else
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.AddExtension = true;
				saveFileDialog.DefaultExt = "xlsx";
				saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx";
				Nullable<bool> result = saveFileDialog.ShowDialog();
				// Cancelling the dialog leaves without writing anything or changing any item.
				if (result == true)
				{
					ReclamationGemaXml2022 doer = new ReclamationGemaXml2022();
					List<ComplainReportItem> complainReport = new List<ComplainReportItem>();
					foreach (var key in dict.Keys)
					{
						// Called once per artist with the same chosen file name, and every call
						// adds rows to the shared complainReport list.
						doer.Do(dict[key], saveFileDialog.FileName, true, _persistanceManager.Configuration, complainReport, key.NameDisplay, log);
					}
					var path = Path.GetDirectoryName(saveFileDialog.FileName);
					// Both CSV reports share one timestamp suffix and are written with ';' next to
					// the chosen file.
					var fileName = DateTime.Now.ToString("yyyyMMdd-HHmmss");
					CsvParser.Write(complainReport, path + "\\_complaintReport-" + fileName + ".csv", ";", true, Encoding.Default, log);
					CsvParser.Write(fullyAcc, path + "\\_fullyAccountedReport-" + fileName + ".csv", ";", true, Encoding.Default, log);
				}
				else return;
				// Any warning stops the rest of the process, so no history is written and no item
				// is marked as complained.
				if (log.CountByType(EnumLogLevel.WARNING) > 0)
				{
					MessageBox.Show("See Log for more details", "Error creating complaint file", MessageBoxButton.OK, MessageBoxImage.Error);
					log.ShowLogWindow(false);
				}
				else
				{
					var submittedList = new List<CheckGemaNaResultItem>();
					foreach (var hs in dict.Values)
					{
						foreach (var resultItem in hs) submittedList.Add(resultItem);
					}
					// The artists set is filled only from the overview control, so it is empty
					// whenever that control is null, and the loop below then never touches it.
					_persistanceManager.WriteComplaintHistory(artists, submittedList, saveFileDialog.FileName, log);
					foreach (var resultItem in submittedList) resultItem.ComplaintCreated = true;
					foreach (Artist art in artists)
						_resultOverviewControl.UpdateArtist(art);
					// A log entry at this point comes from the history write and is shown before
					// the success message.
					if (log.Count > 0) MessageBox.Show("Error writing Complaint history: " + log.ToString());
					MessageBox.Show("Creation of complaint file successfull");
					log.ShowLogWindow(false);
				}
			}
		}

		/// <summary>
		/// Stores the link between a reported concert triple and a statement concert triple.
		/// </summary>
		internal void AddConcertMapping(CheckGemaNaResultItem item)
		{
			_persistanceManager.ConcertMapping.AddMapping(item.ReportedEvent, item.ReportedPerformance, item.ReportedArtist, item.GemaEvent, item.GemaPerformance, item.GemaArtist);
		}

		public DateTime GetLastComplaintCreationTimestamp(Artist artist)
		{
			return _persistanceManager.ComplaintHistory.GetLastComplaintCreationTimestamp(artist);
		}

		internal string GetLastComplaintFilename(Artist artist)
		{
			return _persistanceManager.ComplaintHistory.GetLastComplaintFilename(artist);
		}

		internal string GetLastComplaintWorksCount(Artist artist)
		{
			return _persistanceManager.ComplaintHistory.GetLastComplaintWorksCount(artist);
		}

		/// <summary>
		/// Recursively loads every *.mbdm file below the plugin folder, which is resolved against
		/// the working directory. It collects the types that implement IMBDM_Import. The HashSet
		/// removes duplicate types, and each type needs a parameterless constructor.
		/// </summary>
		internal HashSet<IMBDM_Import> LoadConcertlistImporterPlugins(Log log)
		{
			HashSet<Type> typesToLoad = new HashSet<Type>();
			if (Directory.Exists(_concerlistPluginFolder))
			{
				foreach (var file in Directory.GetFiles(_concerlistPluginFolder, "*.mbdm", SearchOption.AllDirectories))
				{
					try
					{
						foreach (Type type in Plugins.GetInterfaceImplementingTypes(Assembly.Load(AssemblyName.GetAssemblyName(file)), typeof(IMBDM_Import)))
							typesToLoad.Add(type);
					}
					catch (ReflectionTypeLoadException rec)
					{
						// Joins the loader messages with " | " and cuts the trailing separator;
						// "A" and "B" become "A | B | " and then "A | B". With no messages the
						// string stays empty.
						string error = string.Empty;
						foreach (var err in rec.LoaderExceptions)
							error += $"{err.GetBaseException().Message} | ";
						if (error.Length > 2)
							error = error.Substring(0, error.Length - 3);
						log.Add($"Error trying to load Plugin [{file}]: {error}", EnumLogLevel.ERROR, LogMessageType.Internal);
					}

					catch (Exception e)
					{
						log.Add($"Error trying to load Plugin [{file}]: {e.GetBaseException().Message}", EnumLogLevel.ERROR, LogMessageType.Internal);
					}
				}
			}

			var res = new HashSet<IMBDM_Import>();
			foreach (var type in typesToLoad)
			{
				IMBDM_Import inter = null;
				try
				{
					// Types that throw while being created are logged; types that are not
					// IMBDM_Import yield null, and both kinds are left out.
					inter = Activator.CreateInstance(type) as IMBDM_Import;
				}
				catch (Exception e)
				{
					log.Add($"Unable to load plugin [{type.Name}]: {e.GetBaseException().Message}", EnumLogLevel.ERROR);
				}
				if (inter != null)
					res.Add(inter);
			}
			return res;
		}

		/// <summary>
		/// Unlike IncludeConcertHandler, this identifies the concert by its reported event,
		/// performance and artist.
		/// </summary>
		internal void RemoveExcludedConcert(CheckGemaNaResultItem checkGemaNaResultItem)
		{
			_persistanceManager.ExcludedConcerts.RemoveExcludedConcert(checkGemaNaResultItem.ReportedEvent, checkGemaNaResultItem.ReportedPerformance, checkGemaNaResultItem.ReportedArtist);
		}

		internal void AddExcludedConcert(CheckGemaNaResultItem checkGemaNaResultItem)
		{
			_persistanceManager.ExcludedConcerts.AddExcludedConcert(checkGemaNaResultItem.ReportedEvent, checkGemaNaResultItem.ReportedPerformance, checkGemaNaResultItem.ReportedArtist);
		}

		#region _______ User Interface check configuration _______
		/// <summary>
		/// Copies the open UI's values into the stored configuration first. It returns true only
		/// when a reported Work has an author, or a publisher share in its GEMA registration, whose
		/// display name is on the administered list. Every other mode returns false.
		/// </summary>
		public bool CheckConfiguration()
		{
			if (_configureCheckUI != null)
				_persistanceManager.Configuration.Update(_configureCheckUI.GetConfiguration());

			switch (_persistanceManager.Configuration.CheckMode)
			{
				case CheckMode.CheckAll:
					return false;
				case CheckMode.CheckModeAuthor:
					foreach (Work item in _dataReportedConcerts.Get<Work>())
						foreach (var author in item.AuthorWorkRightShares)
							if (_persistanceManager.Configuration.AdministeredAuthors.Contains(author.Author.NameDisplay))
								return true;
					return false;
				case CheckMode.CheckModePublisher:
					foreach (Work item in _dataReportedConcerts.Get<Work>())
					{
						// The society is found by a case-insensitive name match, so "gema" also
						// qualifies.
						var registeredWithGema = item.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
						if (registeredWithGema != null)
						{
							foreach (var share in registeredWithGema.OwnershipShares)
							{
								if (share is OwnershipSharePublisher publisherShare)
									if (_persistanceManager.Configuration.AdministeredPublishers.Contains(publisherShare.Publisher.NameDisplay))
										return true;
							}
						}
					}
					return false;
				default:
					return false;
			}
		}
		#endregion

		#region _______ content helpers _______

		/// <summary>
		/// Builds "Name | Postcode City, Street" and leaves out blank parts. With the postcode
		/// "10115", the city "Berlin" and no street, it gives "Hall | 10115 Berlin". The separator
		/// after the name is always written.
		/// </summary>
		internal string GetAddressDisplay(Venue venue)
		{
			StringBuilder sbResult = new StringBuilder();
			sbResult.Append(venue.NameDisplay + " | ");
			if (!string.IsNullOrWhiteSpace(venue.Address.Postalcode)) sbResult.Append(venue.Address.Postalcode + " ");
			if (!string.IsNullOrWhiteSpace(venue.Address.City)) sbResult.Append(venue.Address.City);
			if (!string.IsNullOrWhiteSpace(venue.Address.Street)) sbResult.Append(", " + venue.Address.Street);
			return sbResult.ToString();
		}
		#endregion

		#region _______ handling concert merges _______

		/// <summary>
		/// Looks up both concerts in the statement store by their keys and returns silently if
		/// either is missing. It copies the chosen properties from source to target and appends all
		/// source works to the target setlist; the source itself stays. save=true also persists the
		/// merge item.
		/// </summary>
		internal void MergeConcerts(ConcertMergeItem item, bool save)
		{
			LiveMusicEvent targetLme = null, sourceLme = null;
			LivePerformance targetLp = null, sourceLp = null;
			Artist targetArtist = null, sourceArtist = null;
			//get concerts
			if (!item.TargetConcert.GetDataItems(_dataGemaStatements, out targetLme, out targetLp, out targetArtist)) return;
			if (!item.SourceConcert.GetDataItems(_dataGemaStatements, out sourceLme, out sourceLp, out sourceArtist)) return;
			//set properties
			foreach (var prop in item.UsePropertyValuesFromSource)
			{
				switch (prop)
				{
					case ConcertMergeProperty.Date:
						targetLme.Begin = sourceLme.Begin;
						targetLp.StartTime = sourceLp.StartTime;
						break;
					case ConcertMergeProperty.Artist:
						// Moves the target performance from its own artist to the source artist's
						// performance list.
						targetArtist.Performances.Remove(targetLp);
						sourceArtist.Performances.Add(targetLp);
						break;
					case ConcertMergeProperty.Venue:
						targetLme.Venue = sourceLme.Venue;
						break;
					case ConcertMergeProperty.Organiser:
						targetLme.Organiser = sourceLme.Organiser;
						break;
				}
			}
			//add works
			foreach (var work in sourceLp.Setlist.Works) targetLp.Setlist.Works.Add(work);
			//add to configuration
			if (save) _persistanceManager.GemaConcertMerges.AddGemaConcertMerge(item);
		}

		/// <summary>
		/// True when any stored merge uses this key as its source concert.
		/// </summary>
		internal bool IsConcertMappingSource(ConcertMappingKey mappingKey)
		{
			foreach (var item in _persistanceManager.GemaConcertMerges.Items)
			{
				if (item.SourceConcert.Equals(mappingKey)) return true;
			}
			return false;
		}

		/// <summary>
		/// Acts only on the first merge whose source and target keys both match. It removes the
		/// source's works from the target setlist and deletes the stored merge, and missing
		/// concerts are reported through a message box.
		/// </summary>
		internal void RemoveConcertMerges(ConcertMappingKey concertMappingKeySource, ConcertMappingKey concertMappingKeyTarget)
		{
			foreach (var item in _persistanceManager.GemaConcertMerges.Items)
			{
				if (item.SourceConcert.Equals(concertMappingKeySource) && item.TargetConcert.Equals(concertMappingKeyTarget))
				{
					LiveMusicEvent targetLme = null, sourceLme = null;
					LivePerformance targetLp = null, sourceLp = null;
					Artist targetArtist = null, sourceArtist = null;
					//get concerts
					if (!item.TargetConcert.GetDataItems(_dataGemaStatements, out targetLme, out targetLp, out targetArtist))
					{
						MessageBox.Show("Requested Target Concert not found in Database");
						return;
					}
					if (!item.SourceConcert.GetDataItems(_dataGemaStatements, out sourceLme, out sourceLp, out sourceArtist))
					{
						MessageBox.Show("Requested Source Concert not found in Database");
						return;
					}
					//remove works
					foreach (var work in sourceLp.Setlist.Works) targetLp.Setlist.Works.Remove(work);
					//remove from configuration
					_persistanceManager.GemaConcertMerges.RemoveConcertMergeItem(item);
					// Stops right after the removal, so the loop does not continue over the
					// changed collection.
					break;
				}
			}
		}
		#endregion

		#region _______ configuration _______
		/// <summary>
		/// Does nothing unless the configuration UI is open. The UI field is set to null before
		/// CheckConfiguration runs, so the validity sent out is based on the values just stored.
		/// </summary>
		private void UpdateConfiguration()
		{
			if (_configureCheckUI != null)
			{
				//get and store input from UI
				_persistanceManager.Configuration.Update(_configureCheckUI.GetConfiguration());
				_configureCheckUI.ExportForeignCountries -= ExportForeignCountriesHandler;
				_configureCheckUI.ConfigurationUpdated -= ConfigurationSelectionChangedHandler;
				_configureCheckUI = null;
				ConfigurationUpdated?.Invoke(this, new EventArgs<bool>(CheckConfiguration()));
			}
		}
		#endregion

		#region _______ Members _______

		/// <summary>
		/// Volatile so that the unlocked first read in Instance sees a fully constructed object.
		/// </summary>
		private static volatile Controller _instance;
		private static object syncRoot = new Object();
		private string _concerlistPluginFolder;
		/// <summary>
		/// Reported concerts come from the importer plugin; statement concerts are converted from
		/// the parser output.
		/// </summary>
		private ItemBaseDatastore _dataReportedConcerts, _dataGemaStatements;
		private System.Collections.ObjectModel.ObservableCollection<DisplayArtistOverviewItem> _artistOverviewList;
		private State _currentState;
		/// <summary>
		/// Null forces DisplayCheckerResult to build and wire a new overview.
		/// </summary>
		private Result_Overview _resultOverviewControl;
		/// <summary>
		/// Set only while the matcher is shown; the matcher handlers read it and then clear it.
		/// </summary>
		private CheckGemaNaResultItem _currentResultItemMatching;
		/// <summary>
		/// Set by the overview's details request and cleared once the overview has refreshed that
		/// artist.
		/// </summary>
		private Artist _currentDisplayedArtist;
		private PersistenceManager _persistanceManager;
		/// <summary>
		/// Kept after the check because the overview and the matcher use it as their source data.
		/// </summary>
		private CheckerSourceData _checkerSourceData;
		private ConfigureCheck _configureCheckUI;
		private Result_DisplayArtistDetail _displayArtistDetailUI;

		/// <summary>
		/// Carries the inputs into the worker and brings the results back through e.Result.
		/// </summary>
		private class CheckExecutionData
		{
			public Log Log { get; set; }
			public CheckerSourceData CheckerSourceData { get; set; }

			public List<CheckGemaNaResultItem> CheckGemaNaResultItems { get; set; }

			public CheckExecutionData(CheckerSourceData checkerSourceData, Log log)
			{
				CheckerSourceData = checkerSourceData;
				Log = log;
			}
		}

		#endregion

	}
}
