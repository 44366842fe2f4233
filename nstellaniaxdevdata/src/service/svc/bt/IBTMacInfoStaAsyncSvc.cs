/*
 * Async service contract that accepts a Bluetooth MAC report and yields an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.bt;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.bt
{
    public interface IBTMacInfoStaAsyncSvc
    {
        public Task<XActionResult> PushBTMacInfoStaAsync(BTMacInfoSta? sta);
    }
}
