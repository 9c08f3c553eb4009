/*
 * Paper sizes a report can use: Letter, Legal and Ledger.
 */
namespace Analytic.Schools.Wpf;

public enum PaperSizeType
{
    Letter,
    Legal,
    Ledger
}
