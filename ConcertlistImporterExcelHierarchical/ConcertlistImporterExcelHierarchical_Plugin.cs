/*
 * Combines an Excel hierarchical importer with the shared importer GUI and exposes both through
 * the plugin contracts. The constructor creates the importer, hands it to the view, and subscribes
 * to the view's ParsingFinished event. When parsing finishes, the event's flag is raised again as
 * ReadyStateChange with this plugin as the sender. ImportedObjects reads the items from the
 * importer's Data dictionary, so a host should read it only after parsing has finished.
 */
using System;
using System.Collections.Generic;
using MBDM_PluginContract;
using System.Windows.Media;
using BelnoLin;
using GalsaLin.Events;
using System.Windows.Controls;
using ConcertlistImporterDefaultGUI;

namespace ConcertlistImporterExcelHierarchical {
    public class ConcertlistImporterExcelHierarchical_Plugin : IMBDM_Import, IMBDM_General {
        ConcertlistImporterGUI _view;
        ConcertlistImporterExcelHierarchical_Importer _importer;
        HashSet<string> _tags;

        public event EventHandler<EventArgs<bool>> ReadyStateChange;

        public ConcertlistImporterExcelHierarchical_Plugin() {
            _importer = new ConcertlistImporterExcelHierarchical_Importer();
            _view = new ConcertlistImporterGUI(_importer, true, true);
            _view.ParsingFinished += ParsingFinishedHandler;
            // Tags returns this same set instance, not a copy, so changes made by a caller stay in
            // the plugin.
            _tags = new HashSet<string>() { "live", "work" };
        }

        private void ParsingFinishedHandler(object sender, EventArgs<bool> e) {
            // If nothing is subscribed, the null-conditional call does nothing; otherwise the bool
            // is passed through unchanged in a new event args object.
            ReadyStateChange?.Invoke(this, new EventArgs<bool>(e.theArgument));
        }

        public ImageSource ImageSource {
            get {
                // The plugin supplies no image, so callers get null.
                return null;
            }
        }

        /// <summary>
        /// Enumerated lazily from the importer's Data on each pass, flattening every per-type list
        /// into one sequence in the dictionary's key order.
        /// </summary>
        public IEnumerable<ItemBase> ImportedObjects {
            get {
                foreach (Type type in _importer.Data.Keys) {
                    foreach (ItemBase item in _importer.Data[type]) {
                        yield return item;
                    }
                }
            }
        }

        public string Name {
            get {
                return "Concertlist Importer: Excel Hierarchical";
            }
        }

        public string Description {
            get {
                return "The importer expects the concert list(s) in the form of an Excel file in a subdirectory. The setlists as GEMA-Setlisten.csv each in a subdirectory 'csv' of that subdirectory. ATTENTION: Because the Gema Setlist-export 'forgets' the version number, this must either be added by hand or a check for accounting of the correct version is *NOT* possible.";
            }
        }

        public UserControl View {
            get {
                return _view;
            }
        }

        public HashSet<string> Tags {
            get {
                return _tags;
            }
        }
    }
}
