/*
 * Resets a password from an auth string and reports the outcome as an Error.
 */
using ns.tellania.cmn.error;

namespace ns.tellania.xregist.service.mng
{
    public interface IPasswordManage
    {
        Error ResetPasswordBySmsVerifyCode(string auth);
    }
}
