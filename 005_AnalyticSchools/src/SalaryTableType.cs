/*
 * Names eleven salary table layouts; None comes first, so it is the default value.
 */
namespace Analytic.Schools
{
    public enum SalaryTableType
    {
        None,
        StepLevel,
        StepRange,
        StepPercent,
        LevelStep,
        RangeStep,
        RangeLevelStep,
        RangePlusLevelStep,
        MultiRangeStep,
        UnitStep,
        UnitRates
    }
}
