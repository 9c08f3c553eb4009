/*
 * Request routing part that Send passes to MsgHeader.WriteMsgHeader; values numbered 0 through 7.
 */
namespace Analytic.Schools
{
    public enum MsgRS
    {
        Null = 0,
        System = 1,
        Permissions = 2,
        Download = 3,
        RS_REPORT = 4,
        RS_REPORT_FOLDER = 5,
        RS_CHART = 6,
        RS_CHART_ROWS = 7
    }
}
