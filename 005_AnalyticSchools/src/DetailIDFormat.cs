namespace Analytic.Schools
{
    /// <summary>
    /// How the activity details IDs are generated.
    /// </summary>
    public enum DetailIDFormat
    {
        /// <summary>
        /// Based on Transaction ID and Line ID
        /// </summary>
        TransIDLineNo,
        /// <summary>
        /// Based on just Line ID
        /// </summary>
        IDLineNo,
        /// <summary>
        /// None
        /// </summary>
        None
    }
}
