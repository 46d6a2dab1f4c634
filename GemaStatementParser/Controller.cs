/*
 * Holds the one shared list of statement parser items and drives reading and parsing them, either
 * inline or on BackgroundWorker threads, depending on Async. AddGemaStatementFiles creates one
 * item for each file path not yet present and then raises FileReadFinished. Parse runs every item
 * whose result set is missing or empty and then raises ParserFinished, carrying whether every item
 * that has a parser produced results. Worker progress is passed on through Progress. Removing an
 * item or finishing an asynchronous file read raises ParserFinished again, so subscribers can
 * refresh their ready state.
 */
using GalsaLin;
using GalsaLin.Events;
using GalsaLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using GemaStatementParser.General;

namespace GemaStatementParser
{
    // Singleton, because there will be only one application instance per machine and starts
    public class Controller
    {

        //State Object for Lock sync for Singleton
        private static readonly Object syncRoot = new Object();

        //Container for the singleton Instance
        private static volatile Controller _instance;

        /// <summary>
        /// AddFiles keeps duplicate FullFilename values out of this list.
        /// </summary>
        private List<SocietyStatementParserItem> _parserItems;

        private Controller()
        {
            _parserItems = new List<SocietyStatementParserItem>();
            Async = true;
            ParserLog = new Log();
        }

        /// <summary>
        /// Double-checked locking: the outer test avoids taking the lock once the instance exists,
        /// and the inner test stops two threads that both saw null from each building an instance;
        /// volatile makes the assignment visible to other threads.
        /// </summary>
        public static Controller Instance
        {

            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                      if (_instance == null)
                        _instance = new Controller();
                }

                return _instance;
            }
        }

        //Used for progess updates
        public event EventHandler<ProgressChangedEventArgs> Progress;
        // raised with the information whether all parsable files are parsed
        public event EventHandler<EventArgs<Boolean>> ParserFinished;
        public event EventHandler FileReadFinished;
        public Log ParserLog { get; private set; }

        /// <summary>
        /// Callers get an enumerator instead of the list, so they cannot add or remove items
        /// through it; enumeration is lazy and reads the list as it is while iterating.
        /// </summary>
        public IEnumerable<SocietyStatementParserItem> ParserItems
        {
            get
            {
                foreach (SocietyStatementParserItem item in _parserItems)
                    yield return item;
            }
        }

        /// <summary>
        /// The constructor sets this to true; when it is false, adding and parsing run on the
        /// calling thread and their events fire before the call returns.
        /// </summary>
        public Boolean Async { get; set; }

        public void AddGemaStatementFiles(IEnumerable<String> fullFilenames)
        {
            if (Async)
            {
                BackgroundWorker bgAddFile = new BackgroundWorker
                {
                    WorkerReportsProgress = true
                };
                bgAddFile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddFilesCompletedHandler);
                bgAddFile.ProgressChanged += new ProgressChangedEventHandler(ProgressHandler);
                bgAddFile.DoWork += new DoWorkEventHandler(AddFilesDoWorkHandler);
                // The file list travels as the worker argument and is picked up in
                // AddFilesDoWorkHandler; completion goes to AddFilesCompletedHandler.
                bgAddFile.RunWorkerAsync(fullFilenames);
            }
            else
            {
                AddFiles(fullFilenames, null);
                // The synchronous path raises only FileReadFinished, not the ParserFinished
                // readiness update that the asynchronous path adds.
                FileReadFinished?.Invoke(this, new System.EventArgs());
            }  
        }

        private void AddFilesDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker != null)
            {
                IEnumerable<String> list = e.Argument as IEnumerable<String>;
                if (list != null)
                    AddFiles(list, worker);
            }
        }

        private void AddFiles(IEnumerable<String> fullFilenames, BackgroundWorker worker = null)
        {
            // Count() walks the sequence once before the loop walks it again, so the input must be
            // re-enumerable; with empty input the loop never runs, so the division below is never
            // reached.
            Int32 totalCount = fullFilenames.Count();
            Int32 currentCount = 0;
            //foreach file
            foreach (String f in fullFilenames)
            {
                //Update progress
                worker?.ReportProgress(0, $"Reading file [{Path.GetFileName(f)}].");
                // The percentage counts files finished before this one: with 4 files it reports 0,
                // 25, 50 and 75, and never 100.
                worker?.ReportProgress(System.Convert.ToInt32((System.Convert.ToDouble(currentCount) / System.Convert.ToDouble(totalCount)) * 100));
                currentCount++;

                //if not already added
                bool alreadyAdded = false;
                // String.Equals is ordinal and case-sensitive, so the same path written in
                // different case is added as a new item.
                foreach (SocietyStatementParserItem item in _parserItems)
                    if (item.FullFilename.Equals(f))
                    {
                        alreadyAdded = true;
                        break;
                    }

                if (!alreadyAdded)
                {
                    //create item
                    SocietyStatementParserItem newItem = SocietyStatementParserItem.Create(f, ParserLog);
                    //add to list
                    _parserItems.Add(newItem);

                }
            }
        }

        private void AddFilesCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            FileReadFinished?.Invoke(this, new System.EventArgs());
            // After an asynchronous read, readiness is checked again, because new unparsed items
            // make AllParsableFilesParsed return false.
            ReadyMightHaveChanged();
        }

        public void RemoveParserItem(SocietyStatementParserItem parserItem)
        {
            _parserItems.Remove(parserItem);
            ReadyMightHaveChanged();
        }

        public void Parse()
        {
            if (!Async)
            {
                //Parse all not already parsed
                foreach (SocietyStatementParserItem parserItem in _parserItems)
                    if (parserItem.ResultSet == null || parserItem.ResultSet.CountAll == 0)
                        parserItem.Parse(null);
                ParserFinished?.Invoke(this, new EventArgs<Boolean>(AllParsableFilesParsed()));
            }
            else
            {
                BackgroundWorker bgParse = new BackgroundWorker
                {
                    WorkerReportsProgress = true
                };
                bgParse.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ParserFinishedHandler);
                bgParse.ProgressChanged += new ProgressChangedEventHandler(ProgressHandler);
                bgParse.DoWork += new DoWorkEventHandler(ParserStartAsyncHandler);
                bgParse.RunWorkerAsync();
            }
        }

        private void ParserStartAsyncHandler(object sender, DoWorkEventArgs e)
        {
            Int32 currentItem = 0;
            // The first pass only counts pending items for the "[current/total]" text, for example
            // "[2/5]" on the second of five.
            Int32 totalItems = 0;
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker != null)
            {
                //Parse all not already parsed
                foreach (SocietyStatementParserItem parserItem in _parserItems)
                    if (parserItem.ResultSet == null || parserItem.ResultSet.CountAll == 0)
                        totalItems++;
                foreach (SocietyStatementParserItem parserItem in _parserItems)
                    if (parserItem.ResultSet == null || parserItem.ResultSet.CountAll == 0)
                    {
                        currentItem++;
                        // Percentage 0 with a message: the view shows the message and leaves its
                        // percentage text unchanged.
                        worker.ReportProgress(0, $"Parsing file [{Path.GetFileName(parserItem.FullFilename)}]" + Environment.NewLine +$"[{currentItem}/{totalItems}]");
                        // Each item gets the worker so it can report its own progress while it
                        // parses.
                        parserItem.Parse(worker);
                    }
               worker.ReportProgress(0, $"Parsing finished");
            }
        }

        private void ParserFinishedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            ParserFinished?.Invoke(this, new EventArgs<Boolean>(AllParsableFilesParsed()));
        }

        private void ProgressHandler(object sender, ProgressChangedEventArgs e)
        {
            Progress?.Invoke(this, e);
        }

        private Boolean AllParsableFilesParsed()
        {
            // Items without a Parser are ignored, so only items that can be parsed need a
            // non-empty result set; with no items the result is true.
            foreach (SocietyStatementParserItem item in _parserItems)
                if (item.Parser != null
                    && (item.ResultSet == null || item.ResultSet.CountAll == 0))
                    return false;

            return true;
        }

        private void ReadyMightHaveChanged()
        {
            // The same event as parse completion is used, so subscribers treat the flag as the new
            // ready state.
            ParserFinished?.Invoke(this, new EventArgs<Boolean>(AllParsableFilesParsed()));
        }
    }
}
