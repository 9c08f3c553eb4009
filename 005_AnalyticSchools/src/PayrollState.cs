/*
 * Payroll run stages, starting at NotGenerated, which is zero.
 */
namespace Analytic.Schools
{
    public enum PayrollState
    {
        NotGenerated,
        ValidatingPayItems,
        ValidatingPaychecks,
        PaycheckPaid
    }
}
