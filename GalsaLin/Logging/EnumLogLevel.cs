using GalsaLin.Attributes;

namespace GalsaLin.Logging
{
    /// <summary>
    /// A helper function to give out log entries a propability
    /// </summary>
    public enum EnumLogLevel
    {

        /// <summary>
        /// Not set is the default. No log level has been defined yet
        /// </summary>
        [Display("not set")]
        notSet,

        /// <summary>
        /// An error occured. Reading only error entries it is possible
        /// to determine if a process has worked or not
        /// </summary>
        [Display("Error")]
        Error,

        /// <summary>
        /// A warning log entry. Something might have gone wrong though 
        /// the process worked fine
        /// </summary>
        [Display("Warning")]
        Warning ,

        /// <summary>
        /// This is just an informational log entry, telling the reader
        /// a specific point should have been hit.
        /// </summary>
        [Display("Information")]
        Info,

        /// <summary>
        /// An error that stops the process
        /// </summary>
        [Display("Fatal")]
        Fatal,

        /// <summary>
        /// A process or a step of it has worked
        /// </summary>
        [Display("Success")]
        Success,

        // the other names the callers use for the levels above
        ERROR = Error,
        /// <summary>
        /// These aliases share the numeric value of their level. Comparisons and CountByType treat
        /// them as that level, and ToString of such a value may return either name.
        /// </summary>
        Errors = Error,
        ErrorLog = Error,
        ErrorThreatLevelRed = Error,
        WARNING = Warning,
        Warnings = Warning,
        /// <summary>
        /// Despite its name, this maps to Warning, not Error.
        /// </summary>
        ErrorThreatLevelYellow = Warning,
        Information = Info
    }
}
