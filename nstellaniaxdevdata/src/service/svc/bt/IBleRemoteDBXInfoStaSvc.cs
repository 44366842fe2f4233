/*
 * Synchronous service contract that accepts a BLE remote database batch and returns an
 * XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.bt;

namespace ns.tellania.xdevdata.service.svc.bt
{
    public interface IBleRemoteDBXInfoStaSvc
    {
        public XActionResult PushBleRemoteDBXInfoSta(BleRemoteDBXInfoSta? sta);
    }
}
