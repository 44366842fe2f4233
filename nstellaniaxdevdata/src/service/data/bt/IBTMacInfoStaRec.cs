/*
 * Storage contract that adds one Bluetooth MAC report and returns an Error.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.bt;


namespace ns.tellania.xdevdata.service.data.bt
{
    public interface IBTMacInfoStaRec
    {
        public Error Add(BTMacInfoSta? sta);
    }
}
