/*
 * Transaction codes, the third route part that Send gives MsgHeader.WriteMsgHeader alongside
 * MsgSys and MsgRS. Each value is set explicitly, numbered 0 through 18 without gaps.
 */
namespace Analytic.Schools
{
    public enum MsgTrans
    {
        NoOp = 0,
        Status = 1,
        GetID = 2,
        Shutdown = 3,
        CheckMD5 = 4,
        Files = 5,
        File = 6,
        TRANS_READ = 7,
        TRANS_LOAD_REPORT = 8,
        TRANS_SAVE_REPORT = 9,
        TRANS_RUN_REPORT = 10,
        TRANS_DELETE = 11,
        TRANS_SAVE_AS = 12,
        TRANS_RENAME = 13,
        TRANS_MOVE_REPORTS = 14,
        TRANS_DUPLICATE_REPORT = 15,
        TRANS_SET_REPORT_VISIBILITY = 16,
        TRANS_SET_REPORT_LOCK_STATE = 17,
        Progress = 18
    }
}
