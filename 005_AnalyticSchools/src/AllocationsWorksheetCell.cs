namespace Analytic.Schools
{
    /// <summary>
    /// A cell 
    /// </summary>
    public class AllocationsWorksheetCell
    {
        /// <summary>
        /// Editable
        /// </summary>
        public bool Editable { get; set; }


        /// <summary>
        /// Value
        /// </summary>
        public decimal Value { get; set; }
    }
}
