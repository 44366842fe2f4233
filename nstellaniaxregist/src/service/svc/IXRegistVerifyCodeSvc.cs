/*
 * Synchronous verify-code service that requests an SMS code or gets info, each returning
 * XActionResult<string>.
 */
using ns.tellania.cmn.actionResult;

namespace ns.tellania.xregist.service.svc
{
    public interface IXRegistVerifyCodeSvc
    {
        XActionResult<string> RequestSmsVerifyCode(string request);
        XActionResult<string> GetInfo(string from);
    }
}
