/*
 * Asynchronous number registration whose XActionResult carries a string result.
 */
using ns.tellania.cmn.actionResult;
using System.Threading.Tasks;

namespace ns.tellania.xregist.service.svc
{
    public interface IRegistAsyncSvc
    {
        Task<XActionResult<string>> NoRegistAsync(string authInfo);
    }
}
