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
        Info
    }
}
