/*
 * Response status codes 1001, 1002 and 1006 to 1009, with aliases that share those values. Ok,
 * Success and Status1001 all equal 1001 and compare equal, and ToString on 1001 may return any of
 * its aliases.
 */
namespace ZalmeRex.Model.Enums
{
    public enum ResponseStatusEnum
    {
        ERROR = 1002,
        SUCCESS = 1001,
        NO_RECORD_FOUND = 1006,
        INVALID_CREDENTIALS = 1007,
        PASSWORD_NOT_MATCH = 1008,
        INVALID_TOKEN = 1009,
        Success = SUCCESS,
        SUCCESSFULL_RESPONSE = SUCCESS,
        Status1001 = SUCCESS,
        Ok = SUCCESS,
        OK = SUCCESS,
        success = SUCCESS,
        Fail = ERROR,
        Failure = ERROR,
        BAD_RESPONSE = ERROR,
        ErrorFromWebApi = ERROR,
        InvalidData = ERROR,
        NoData = NO_RECORD_FOUND,
        NoDataAvailable = NO_RECORD_FOUND,
        NoDataFound = NO_RECORD_FOUND
    }
}
