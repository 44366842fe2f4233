/*
 * Defines shared numeric result codes: zero for success, negatives for general or HTTP failure,
 * and specific errors counting up from -999.
 */
namespace ns.tellania.cmn.error
{
    public enum CmnErrCode
    {
        Success = 0, Failed = -1, HttpFailed = -2,

        Start = -1000,

        Exception = -999, ParamInvalid = -998, AccessLockFail = -997, RecordNotExist = -996,
        RecordAlreadyExist = -995, DatabaseExeFailed = -994, DbBeginTransactionFail = -993,
        RedisCacheNotExist = -992, RedisSetFailed = -991, RedisKeyDelFailed = -990, RedisExpireFailed = -989,
        EmailIlegal = -988, PhoneNoIlegal = -987, UserIlegal = -986, NickNameIlegal = -985,
        SvcNotSuppurtMethod = -984, SvcInvokeRsltConvertNull = -983,

        RequestBeforeAbort = -982,

        TransSvcNotOnline = -981,

        /// <summary>
        /// by client:the request shoul be transfer to other service
        /// </summary>
        ApiResponseShouldTrans = -980,

        /// <summary>
        /// End shares -1 with Failed, so the two are equal values; Start sits just below the
        /// specific range.
        /// </summary>
        End = -1
    }
}
