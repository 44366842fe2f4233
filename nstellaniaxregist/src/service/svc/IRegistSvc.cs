/*
 * Synchronous number registration returning an XActionResult that carries a string.
 */
using ns.tellania.cmn.actionResult;

namespace ns.tellania.xregist.service.svc
{
    public interface IRegistSvc
    {
        XActionResult<string> NoRegist(string authInfo);
    }
}
