/*
 * Storage contract that adds one BLE remote database batch and returns an Error.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.bt;using System;

namespace ns.tellania.xdevdata.service.data.bt
{
    public interface IBleRemoteDBXInfoStaRec
    {
        public Error AddBleRemoteDBXInfoSta(BleRemoteDBXInfoSta? sta);
    }
}
