/*
 * Synchronous service contract that loads a user's device data by user GId.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.svc.dev
{
    public interface IDevGetSvc
    {
        public XActionResult<LoadDevDataRes> LoadUserDev(string userGId);
    }
}
