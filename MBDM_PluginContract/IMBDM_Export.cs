using GalsaLin.Logging;
using System.Windows.Controls;

namespace MBDM_PluginContract
{
    //Actions, that read from the MBDM data and write to other data (Format/Software/...)
    public interface IMBDM_Export : IMBDM_General
    {
        /// <summary>
        /// Unlike imports, exports get server access through Init instead of returning imported
        /// objects.
        /// </summary>
        UserControl View { get; }
        void Init(IMBDM_Server server, Log log);
    }
}
