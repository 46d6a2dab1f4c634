/*
 * Two kinds of log message: invalid input data and an ignored concert.
 */
namespace CheckGemaStatementsLib;

public enum LogMsgType
{
    InvalidInputData,
    IgnoreConcert
}
