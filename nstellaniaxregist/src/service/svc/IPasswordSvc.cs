/*
 * Synchronous password reset from an auth string, returning an XActionResult.
 */
using ns.tellania.cmn.actionResult;

namespace ns.tellania.xregist.service.svc
{
    public interface IPasswordSvc
    {
        XActionResult ResetPasswordBySmsVerifyCode(string auth);
    }
}
