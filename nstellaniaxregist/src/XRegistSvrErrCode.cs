/*
 * Register-service error codes count up from Start at -32200, so NoRegistInfoIlegal is -32197 and
 * End is -32001.
 */
namespace ns.tellania.xregist
{
    public enum XRegistSvrErrCode
    {
        Start = -32200,
        SvcNotOnline  = (Start + 1),
        NoRegistAuthDecodeFailed = (Start + 2),
        NoRegistInfoIlegal = (Start + 3),
        VerifyCodeSvcNotOnline = (Start + 4),
        AddUserSvcNotOnline = (Start + 5),
        EditUserSvcNotOnline = (Start + 6),
        End = -32001
    }
}
