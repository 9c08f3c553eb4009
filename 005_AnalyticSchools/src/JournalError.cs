/*
 * Result codes of journal checks, from OK through length, pattern, chart and debit/credit errors.
 */
namespace Analytic.Schools
{
    public enum JournalError
    {
        OK,
        InvalidLength,
        IncorrectAccountFieldCount,
        PatternMismatch,
        CodeNotInChart,
        AccountNotExist,
        DebitCreditMismatch
    }
}
