/*
 * Async service contract that loads a user's device data by user GId.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.res;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.dev
{
    public interface IDevGetAsyncSvc
    {
        public Task<XActionResult<LoadDevDataRes>> LoadUserDevAsync( string userGId);
    }
}
