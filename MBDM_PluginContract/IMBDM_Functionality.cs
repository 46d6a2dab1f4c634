using GalsaLin.Logging;
using System.Windows.Controls;

namespace MBDM_PluginContract
{
    //Actions, that read and/or write beyond their own Datatype
    public interface IMBDM_Functionality : IMBDM_General
    {
        /// <summary>
        /// Same members as IMBDM_Export; only the kind of action differs.
        /// </summary>
        UserControl View { get; }
        void Init(IMBDM_Server server, Log log);
    }
}
