namespace Analytic.Schools
{
    /// <summary>
    /// Activity Line ID Formatting
    /// </summary>
    public enum ActivityIDFormat
    {
        /// <summary>
        /// Base on Transaction ID and Activity Line Number
        /// </summary>
        TransIDLineNo,
        /// <summary>
        /// Based on Activity ID and Line Number
        /// </summary>
        IDLineNo,
        /// <summary>
        /// No Specified Format
        /// </summary>
        None
    }
}
