/*
 * Records one Bluetooth MAC address report pushed for a device and user, with its push point,
 * timestamp and address category, and checks a report before it is used. IsLegal rejects a null
 * report, invalid device or user GIds, an empty push point, a zero timestamp, an empty MAC
 * address, or an address category outside the real enum members.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.bt
{
    /// <summary>
    /// start and End only mark the bounds: ble is 1 and Edr is 2.
    /// </summary>
    public enum BTMacInfoStaAddrCat : byte
    {
        start,
        ble,	//低功耗蓝牙
        Edr,	//经典蓝牙
        End,
    }

    public class BTMacInfoSta : GarsatorItem
    {
        /// <summary>
        /// 关联的设备GId
        /// </summary>
        [JsonProperty("devGId")]
        public string? DevGId { get; set; }

        /// <summary>
        /// 关联的用户GId
        /// </summary>
        [JsonProperty("userGId")]
        public string? UserGId { get; set; }

        /// <summary>
        /// 数据推送点
        /// </summary>
        [JsonProperty("pushPoint")]
        public string? PushPoint { get; set; }

        /// <summary>
        /// 数据推送时间戳
        /// </summary>
        [JsonProperty("tms")]
        public long Tms { get; set; }

        /// <summary>
        /// 地址类型
        /// </summary>
        [JsonProperty("addrCat")]
        public byte AddrCat { get; set; }

        /// <summary>
        /// 蓝牙物理地址
        /// </summary>
        [JsonProperty("macAddr")]
        public string? MacAddr { get; set; }

        public BTMacInfoSta()
        {

        }

        public static bool IsLegal(BTMacInfoSta? sta)
        {
            if (null == sta)
            {
                return false;
            }

            if (false == IsLegalGuid(sta.DevGId) || false == IsLegalGuid(sta.UserGId))
            {
                return false;
            }

            if (string.IsNullOrEmpty(sta.PushPoint) || 0 == sta.Tms)
            {
                return false;
            }

            // AddrCat must be 1 or 2. A value of 0 (start) fails, and so does 3 or higher; for
            // example, 3 casts to End and is rejected.
            if (0 >= sta.AddrCat || BTMacInfoStaAddrCat.End <= (BTMacInfoStaAddrCat)sta.AddrCat)
            {
                return false;
            }

            if (string.IsNullOrEmpty(sta.MacAddr))
            {
                return false;
            }

            return true;
        }
    }
}
