/*
 * Contract for a plugin that manages items, exposing list-view column settings, the item set and
 * its managed type.
 */
using BelnoLin;
using System;
using System.Collections.Generic;

namespace MBDM_PluginContract
{
    //Actions, that manage the MBDM data
    public interface IMBDM_Manage : IMBDM_General
    {
        IList<ListViewManageConfigurationItem> ListViewConfiguration { get; }
        HashSet<ItemBase> Data { get; }
        Type ManagedType { get; }
    }
}
