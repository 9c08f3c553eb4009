/*
 * Lists the salary table step types: None, Numeric, Alpha and AlphaWithAA.
 */
namespace Analytic.Schools
{
    public enum SalaryTableStepType
    {
        None,
        Numeric,
        Alpha,
        AlphaWithAA
    }
}
