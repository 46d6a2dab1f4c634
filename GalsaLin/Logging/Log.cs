using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace GalsaLin.Logging
{
    /// <summary>
    /// One entry of a <see cref="Log"/>
    /// </summary>
    public class LogEntry
    {
        public string Message { get; set; }
        public EnumLogLevel Level { get; set; }
        public Enum MessageType { get; set; }
        public object Item { get; set; }

        public override string ToString()
        {
            // Example: "Error [ReadData]: File missing". The bracket part is omitted when
            // MessageType is null.
            return Level + (MessageType == null ? "" : " [" + MessageType + "]") + ": " + Message;
        }
    }

    /// <summary>
    /// Collects the messages of a process together with their log level and message type
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Entries stay in the order they were added.
        /// </summary>
        public List<LogEntry> Data { get; } = new List<LogEntry>();

        /// <summary>
        /// Set when the user cancelled the process that writes to this log
        /// </summary>
        public bool IsCancel { get; set; }

        public int Count { get { return Data.Count; } }

        /// <summary>
        /// Without a level, an entry is logged as Info.
        /// </summary>
        public void Add(string message, EnumLogLevel level = EnumLogLevel.Info, Enum messageType = null, object item = null)
        {
            Data.Add(new LogEntry { Message = message, Level = level, MessageType = messageType, Item = item });
        }

        public int CountByType(EnumLogLevel level)
        {
            // Compares values, so entries added with an alias such as ErrorLog count as Error.
            return Data.Count(x => x.Level == level);
        }

        public override string ToString()
        {
            // One entry per line, each formatted by LogEntry.ToString.
            return string.Join(Environment.NewLine, Data);
        }

        /// <summary>
        /// Shows the entries in a window with a <see cref="LogView"/>. An empty log is only shown when asked for.
        /// </summary>
        public void ShowLogWindow(bool showIfEmpty)
        {
            if (Count == 0 && !showIfEmpty) return;
            ShowWindow();
        }

        // kept apart, so that a log with nothing to show never loads the WPF types
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWindow()
        {
            LogView logView = new LogView();
            logView.Init(this);
            // Show does not block, so this returns while the window is still open.
            new Window { Title = "Log", Width = 800, Height = 400, Content = logView }.Show();
        }
    }
}
