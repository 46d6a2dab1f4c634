using BelnoLin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI
{
    /// <summary>
    /// Interface for a concertlist importer UserControl with a worker delegate
    /// </summary>
    public interface IConcertlistImporter
    {
        /// <summary>
        /// Import Cocertlists
        /// </summary>
        /// <param name="filesOrFolders">List of files or folders, depending on what the importer can work with</param>
        void AddConcertlists(IEnumerable<string> filesOrFolders, BackgroundWorker worker = null);
        /// <summary>
        /// Data after importing
        /// </summary>
        Dictionary<Type, HashSet<ItemBase>> Data { get; }
        /// <summary>
        /// Log data to look up, what happened during the processing, or to get some general information after processing
        /// </summary>
        GalsaLin.Logging.Log ParserLog { get; }
        /// <summary>
        /// The UserControl shown in the GUI for configuring this component
        /// </summary>
        System.Windows.Controls.UserControl ConfigurationControl { get; }
        /// <summary>
        /// Save the configuration to a file, Config per ConfigurationControl
        /// </summary>
        /// <param name="log">log string</param>
        bool SaveConfiguration(GalsaLin.Logging.Log log);
        /// <summary>
        /// reset internal configuration when reading the configuration for the configuration control was canceled, so it won't stick around and falsify the next configuration input
        /// </summary>
        void ConfigurationCanceled();
        /// <summary>
        /// Where the created files are saved by default
        /// </summary>
        String DefaultPath { get; set; }
        /// <summary>
        /// Only a getter, unlike DefaultPath, so callers can read this value but never set it
        /// through the interface.
        /// </summary>
        String HelpUrlAnchor { get; }
        /// <summary>
        /// Addresses of venues and organisers seen while importing, with their file and row
        /// </summary>
        AddressInconsistencyCheck AddressInconsistencyCheck { get; }
    }
}
