/*
 * Presents the parser to a host as an import plugin. It supplies the main view, a fixed name, tags
 * and description, and returns every item from all existing result sets as ImportedObjects. The
 * Controller's ParserFinished flag is raised again as ReadyStateChange, so the host learns whether
 * all parsable files are parsed.
 */
using GalsaLin.Events;
using GalsaLin.WPF;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalsaLin;
using MBDM_PluginContract;
using BelnoLin;
using System.Linq;
using GemaStatementParser.General;

namespace GemaStatementParser
{
    public class GemaStatementParserPlugin : IMBDM_Import, IMBDM_General
    {
        private GemaStatementParserMainView _mainUI;

        //Raised when the ready state for later steps changes
        public event EventHandler<EventArgs<bool>> ReadyStateChange;

        public GemaStatementParserPlugin()
        {
            // Building the view also subscribes it to the same Controller singleton this plugin
            // uses.
            _mainUI = new GemaStatementParserMainView();

            //Controller gives latest isReady state
            Controller.Instance.ParserFinished += new EventHandler<EventArgs<bool>>(ParserFinishedHandler);
        }

        private void ParserFinishedHandler(object sender, EventArgs<bool> e)
        {
            ReadyStateChange?.Invoke(this, e);
        }

        #region IMBDM_Import implementation

        //The main View of the plugin
        public UserControl View => _mainUI;


        //Everything that the plugin has and wants to give in the names of WELRANOClassObjects

        public IEnumerable<ItemBase> ImportedObjects
        {
            get
            {
                // Evaluated lazily against the current items on each enumeration; items without a
                // result set are skipped.
                foreach (SocietyStatementParserItem item in Controller.Instance.ParserItems)
                    if (item.ResultSet != null)
                        foreach (ItemBase i in item.ResultSet.GetAll)
                            yield return i;
            }

        }

        public string Name => "Gema-Statement Parser";

        public ImageSource ImageSource => null;

        /// <summary>
        /// A new set is created on each read of the property.
        /// </summary>
        public HashSet<string> Tags => new HashSet<string>() { "gema", "society", "concerts" };

        public string Description => "Reads statements from the German Copyrightcollecting Society GEMA, like NA or EA about the usage of your licenced music." +
            "Current implementation is working for NA-U since 2019";

        #endregion
    }
}
