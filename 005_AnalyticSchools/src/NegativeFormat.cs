/*
 * How negative numbers are shown: minus sign or parentheses.
 */
namespace Analytic.Schools
{
    public enum NegativeFormat
    {
        MinusSign,
        Parentheses
    }
}
