using System.Linq;
using System.Windows.Controls;

namespace GalsaLin.Logging
{
    /// <summary>
    /// Lists the entries of a <see cref="Log"/>
    /// </summary>
    public partial class LogView : UserControl
    {
        public LogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call again to refresh. The view does not follow entries added after this call.
        /// </summary>
        public void Init(Log log)
        {
            ListView_Log.ItemsSource = log.Data.ToArray(); // a new list each time, so that a second look shows the new entries
        }
    }
}
