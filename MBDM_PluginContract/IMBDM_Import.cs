using GalsaLin.Events;
using BelnoLin;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace MBDM_PluginContract
{
    //Actions, that read from other locations and write to the MBDM data
    public interface IMBDM_Import : IMBDM_General
    {
        /// <summary>
        /// Imports get no server or Init; results come only through ImportedObjects.
        /// </summary>
        event EventHandler<EventArgs<Boolean>> ReadyStateChange;
        UserControl View { get; }
        IEnumerable<ItemBase> ImportedObjects { get; }
    }
}
