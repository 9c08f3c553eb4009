namespace Analytic.Schools
{
    public class DeductionPlanEntry
    {
        /// <summary>
        /// Gets the ID of the deduction used.
        /// </summary>
        public int DeductionID { get; set; }
        /// <summary>
        /// Gets the mandatory flag.
        /// </summary>
        public bool IsMandatory { get; set; }
        public override string ToString()
        {
            return DeductionName ?? "";
        }
        /// <summary>
        /// Gets the deduction name. This may be ignored for some objects such as final rates structure item
        /// and shoud be used only for displaying dates in the UI.
        /// </summary>
        public string DeductionName { get; set; } = "";
    }

}
