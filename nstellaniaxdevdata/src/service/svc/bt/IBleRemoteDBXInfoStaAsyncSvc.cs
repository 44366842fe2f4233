/*
 * Async service contract that accepts a BLE remote database batch and yields an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.bt;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.bt
{
    public interface IBleRemoteDBXInfoStaAsyncSvc
    {
        Task<XActionResult> PushBleRemoteDBXInfoStaAsync(BleRemoteDBXInfoSta? sta);
    }
}
