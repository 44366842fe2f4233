/*
 * Asynchronous password reset from an auth string, returning a Task of XActionResult.
 */
using ns.tellania.cmn.actionResult;
using System.Threading.Tasks;

namespace ns.tellania.xregist.service.svc
{
    public interface IPasswordAsyncSvc
    {
        Task<XActionResult> ResetPasswordBySmsVerifyCodeAsync(string auth);
    }
}
