/*
 * Asynchronous pair for requesting an SMS verify code and getting info, each yielding an
 * XActionResult carrying a string.
 */
using ns.tellania.cmn.actionResult;
using System.Threading.Tasks;

namespace ns.tellania.xregist.service.svc
{
    public interface IXRegistVerifyCodeAsyncSvc
    {
        Task<XActionResult<string>> RequestSmsVerifyCodeAsync(string request);
        Task<XActionResult<string>> GetInfoAsync(string from);
    }
}
