/*
 * Decides whether an object code counts as a credit: codes starting with "8", or codes ordering
 * from "95" up to but not including "98". For example, "9600" is a credit and "9800" is not.
 */
namespace Analytic.Schools
{
    public class ObjectGroupUtilities
    {
        public static bool IsObjectCredit(string obj)
        {
            if (obj.StartsWith("8")
                || string.Compare(obj, "95") >= 0 && string.Compare(obj, "98") < 0)
            {
                return true;
            }

            return false;
        }
    }
}
