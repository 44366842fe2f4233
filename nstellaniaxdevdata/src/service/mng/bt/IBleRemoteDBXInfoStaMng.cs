/*
 * Manager contract that accepts a pushed BLE remote database batch and returns an Error.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.bt;

namespace ns.tellania.xdevdata.service.mng.bt
{
    public interface IBleRemoteDBXInfoStaMng
    {
        public Error PushBleRemoteDbxInfoSta(BleRemoteDBXInfoSta? sta);
    }
}
