/*
 * Holds a mutable pairing of a text value with a double amount, set together by its constructor.
 */
namespace Analytic.Schools
{
    public struct StringAmountPair
    {
        public string stringValue;
        public double amount;

        public StringAmountPair(string stringValue, double amount)
        {
            this.stringValue = stringValue;
            this.amount = amount;
        }
    }
}
