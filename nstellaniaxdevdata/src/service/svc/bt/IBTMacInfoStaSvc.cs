/*
 * Synchronous service contract that accepts a Bluetooth MAC report and returns an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.bt;

namespace ns.tellania.xdevdata.service.svc.bt
{
    public interface IBTMacInfoStaSvc
    {
        public XActionResult PushBTMacInfoSta(BTMacInfoSta? sta);
    }
}
