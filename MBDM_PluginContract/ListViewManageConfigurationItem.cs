/*
 * Describes one list-view column for manage plugins; its widths are held as strings, not numbers.
 */
using System;

namespace MBDM_PluginContract
{
    public class ListViewManageConfigurationItem
    {
        public String Name { get; set; }
        public String DisplayName { get; set; }
        public String Width { get; set; }
        public String MinWidth { get; set; }
    }
}
