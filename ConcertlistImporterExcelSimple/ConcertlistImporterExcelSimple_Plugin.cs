/*
 * Connects one Excel concert-list importer to a shared importer GUI and presents both to the host
 * as an import plugin. The view drives parsing, and its parsing-finished signal is passed on
 * unchanged as ReadyStateChange. Afterwards, ImportedObjects reads the importer's parsed data,
 * grouped by item type.
 */
using ConcertlistImporterDefaultGUI;
using MBDM_PluginContract;
using BelnoLin;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;


namespace ConcertlistImporterExcelSimple
{
	public class ConcertlistImporterExcelSimple_Plugin : IMBDM_Import, IMBDM_General
	{
		private const Boolean ASYNC = false;
		private ConcertlistImporterGUI _view;
		private ConcertlistImporterExcelSimple_Importer _importer;
        private HashSet<String> _tags;
		public ConcertlistImporterExcelSimple_Plugin()
		{
			_importer = new ConcertlistImporterExcelSimple_Importer();
            _view = new ConcertlistImporterGUI(_importer, true, false);
            // Subscribed in the constructor so that every parse the view finishes reaches the host
            // as a ready-state change.
            _view.ParsingFinished += ParsingFinishedHandler;
            _tags = new HashSet<String>() { "live", "work" };
        }

        private void ParsingFinishedHandler(object sender, GalsaLin.Events.EventArgs<Boolean> e)
        {
            // If the host has not subscribed, the null-conditional call raises nothing and the
            // result is dropped.
            ReadyStateChange?.Invoke(this, e);
        }

        public ImageSource ImageSource => null;

        public IEnumerable<ItemBase> ImportedObjects
        {
            get
            {
                // The enumeration is lazy and reads _importer.Data each time it is enumerated, so
                // it reflects the latest parse and yields items one type group after another.
                foreach (Type type in _importer.Data.Keys)
                {
                    foreach (ItemBase ib in _importer.Data[type])
                        yield return ib;
                }
            }
        }

        public string Name => "Concertlist Importer: Excel Simple";

        public string Description => "Concert dates and set lists of an artist are stored in one Excel file. The first sheet contains the concerts, in the following sheets the setlists are listed with the sheet title 'Setlist n', where n stands for the number or name by which the concert entry refers to the respective setlist.";

        public HashSet<string> Tags => _tags;

        public UserControl View => _view;

        public event EventHandler<GalsaLin.Events.EventArgs<Boolean>> ReadyStateChange;
    }
}
