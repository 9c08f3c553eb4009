/*
 * Request routing part given to MsgHeader.WriteMsgHeader; values numbered 0 through 3.
 */
namespace Analytic.Schools
{
    public enum MsgSys
    {
        Null = 0,
        System = 1,
        Updates = 2,
        SYS_APP = 3
    }
}
