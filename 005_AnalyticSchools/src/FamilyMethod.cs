namespace Analytic.Schools
{
    /// <summary>
    /// Defines formulas to compute salary
    /// </summary>
    public enum FamilyMethod
    {
        None,
        Annual,
        Days,
        Hours,
        Lump,
        Monthly,
        Months,
        UnitRates
    }
}
