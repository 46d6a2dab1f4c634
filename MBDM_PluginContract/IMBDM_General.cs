using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace MBDM_PluginContract
{
    public interface IMBDM_General
    {
        String Name { get; } //Name of the type of Action (Import/Export/etc)
        ImageSource ImageSource { get; } //Image to be used all loctions
        /// <summary>
        /// A set, so adding a tag already present leaves it unchanged.
        /// </summary>
        HashSet<String> Tags { get; } //Tags for easier searching by the user
        String Description { get; }
    }
}
