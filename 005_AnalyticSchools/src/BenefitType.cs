/*
 * Benefit categories with explicit codes; None is -1, so 0 is Statutory.
 */
namespace Analytic.Schools
{
    public enum BenefitType
    {
        None = -1,
        Statutory = 0,
        Retirement = 1,
        HealthAndWelfare = 2
    }
}
