/*
 * Manager contract that accepts a pushed Bluetooth MAC report and returns an Error.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.bt;

namespace ns.tellania.xdevdata.service.mng.bt
{
    public interface IBTMacInfoStaMng
    {
        public Error PushBTMacInfoSta(BTMacInfoSta? sta);
    }
}
