/*
 * Runs the import workflow inside one content container, swapping between the start view, the
 * importer's configuration view and the results view. Events from the start view drive it.
 * Configuring wraps the importer's own control in a save/cancel envelope. Parsing hands the chosen
 * paths to the importer, either directly on the UI thread or on a BackgroundWorker behind a busy
 * overlay. After parsing, ParsingFinished reports true if the importer holds data; going back to
 * redo the import reports false.
 */
using ConcertlistImporterDefaultGUI.Views;
using GalsaLin.Events;
using GalsaLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI
{
    /// <summary>
    /// Interaction logic for ConcertlistImporterGUI.xaml
    /// </summary>
    public partial class ConcertlistImporterGUI : UserControl
    {
        #region Members

        private IConcertlistImporter _importer;
        /// <summary>
        /// Created once and shown again whenever the workflow returns to the start.
        /// </summary>
        private Step1_StartImport _startImport;
        private bool _async;
        #endregion Members

        #region Constructors
        public ConcertlistImporterGUI(IConcertlistImporter importer, bool selectFolders, bool async)
        {
            InitializeComponent();
            this.Init(importer, selectFolders, async);
        }

        private void Init(IConcertlistImporter importer, bool selectFolders, bool async)
        {
            this.SelectFolders = selectFolders;
            this._async = async;
            this._importer = importer;

            _startImport = new Step1_StartImport(this._importer);
            _startImport.ConfigureImport += new EventHandler(this.ConfigureImportHandler);
            _startImport.ViewHelp += new EventHandler(this.ViewHelpHandler);
            _startImport.StartParsing += this.StartParsingHandler;
            // Passed to the picker only here, so later changes to SelectFolders do not reach it.
            _startImport.SelectFilesOrFolders_Object.SelectFolder = SelectFolders;

            ContentControl_Container.Content = _startImport;
        }
        #endregion Constructors

        #region Interface

        /// <summary>
        /// Raised with true after a parse that left data in the importer, and with false when the
        /// user chooses to redo. Nothing is raised on a failed or empty parse.
        /// </summary>
        public event EventHandler<GalsaLin.Events.EventArgs<bool>> ParsingFinished;

        public bool SelectFolders { get; set; }
        #endregion Interface

        #region Event Handler

        private void StartParsingHandler(object sender, GalsaLin.Events.EventArgs<IEnumerable<string>> args)
        {            
            if (_async)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.RunWorkerCompleted += ParserCompletedHandler;
                worker.ProgressChanged += ParserProgressChangedHandler;
                worker.DoWork += ParserDoWorkHandler;
                // The path list travels as the worker argument and is read back in
                // ParserDoWorkHandler. Because the worker is started on the UI thread, its
                // progress and completion events come back on that thread.
                worker.RunWorkerAsync(args.theArgument);
                Border_Busy.Visibility = Visibility.Visible;
            }
            else
            {
                // The importer gets no worker here, and the UI stays blocked until parsing
                // returns.
                _importer.AddConcertlists(args.theArgument, null);
                this.DisplayParsingResults();
            }
        }

        private void ViewHelpHandler(object sender, EventArgs e)
        {
            string baseUrl = @"https://docs.example/society-statement-checker/index/index.html#";
            // UseShellExecute opens the address with the system's default handler; the importer
            // supplies the anchor appended to it.
            Process.Start(new ProcessStartInfo(baseUrl + _importer.HelpUrlAnchor) { UseShellExecute = true });
        }

        private void ConfigureImportHandler(object sender, EventArgs e)
        {
            // Importers without a configuration control only get a notice, and the view stays as
            // it is.
            if(this._importer.ConfigurationControl != null)
            {
                ConfigurationEnvelope confEnv = new ConfigurationEnvelope();
                confEnv.ButtonSaveClicked += SaveConfigurationHandler;
                confEnv.ButtonCancelClicked += CancelConfigurationHandler;

                confEnv.SetConfigurationControl(this._importer.ConfigurationControl);
                ContentControl_Container.Content = confEnv;
            }
            else
            {
                MessageBox.Show("There is no Configuration page provided by the plugin. " +
                    "Probably no configuration needed.");
            }
        }

        private void SaveConfigurationHandler(object sender, EventArgs e)
        {
            Log log = new Log();
            // On success, the importer's control is taken out of the envelope before the start
            // view returns. A WPF element can have only one parent, so this lets the control be
            // placed in a new envelope next time. The log is shown whether or not saving
            // succeeded.
            if(_importer.SaveConfiguration(log))
            {
                (sender as ConfigurationEnvelope).SetConfigurationControl(null);
                ContentControl_Container.Content = null;
                ContentControl_Container.Content = this._startImport;
                MessageBox.Show("Configuration successfully saved.");
            }
            else
            {
                MessageBox.Show("Configuration was not saved. Please try to resolve the problems and Save again.");
            }
            log.ShowLogWindow(false);
        }

        /// <summary>
        /// Detaches the importer's control for the same reason as after saving, then tells the
        /// importer that its edits were discarded.
        /// </summary>
        private void CancelConfigurationHandler(object sender, EventArgs e)
        {
            (sender as ConfigurationEnvelope).SetConfigurationControl(null);
            ContentControl_Container.Content = null;
            ContentControl_Container.Content = this._startImport;
            _importer.ConfigurationCanceled();
        }

        /// <summary>
        /// Runs on the worker thread, so it must not touch UI elements; the worker is handed on so
        /// the importer can report progress.
        /// </summary>
        private void ParserDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            IEnumerable<string> args = e.Argument as IEnumerable<string>;
            _importer.AddConcertlists(args, sender as BackgroundWorker);
        }

        private void ParserProgressChangedHandler(object sender, ProgressChangedEventArgs e)
        {
            // The importer is expected to send a non-null status object with each progress report,
            // since its text becomes the busy message.
            TextBlock_Busy.Text = e.UserState.ToString();
        }

        private void ParserCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            Border_Busy.Visibility = Visibility.Collapsed;
            // On failure the user sees the innermost exception's message; no results view is shown
            // and ParsingFinished is not raised.
            if (e.Error != null)
            {
                MessageBox.Show("The import of the concert lists failed: " + e.Error.GetBaseException().Message, "Import failed", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.DisplayParsingResults();
        }

        private void DisplayParsingResults()
        {
            // A fresh results view is built for every parse.
            Step2_DisplayResults step2_DisplayResults = new Step2_DisplayResults();
            step2_DisplayResults.Init(this._importer);
            step2_DisplayResults.RedoImport += RedoImportHandler;
            ContentControl_Container.Content = step2_DisplayResults;
            
            if(_importer.Data.Count > 0) 
                ParsingFinished?.Invoke(this, new GalsaLin.Events.EventArgs<bool>(true));
        }

        private void RedoImportHandler(object sender, EventArgs e)
        {
            ContentControl_Container.Content = this._startImport;
            ParsingFinished?.Invoke(this, new GalsaLin.Events.EventArgs<bool>(false));
        }        
        #endregion Event Handler
    }
}
