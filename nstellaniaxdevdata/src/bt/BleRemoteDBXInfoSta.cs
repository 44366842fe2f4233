/*
 * Holds a batch of BLE remote database packs pushed for a device and user, each pack pairing a
 * signed database index with raw bytes. IsLegal checks only the device and user GIds and a
 * non-zero timestamp. The push point and pack list are accepted as they are, even when null.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.bt
{
    public class BleRemoteDBXInfoSta : GarsatorItem
    {
        [JsonProperty("devGId")]
        public string? DevGId { get; set; }

        [JsonProperty("userGId")]
        public string? UserGId { get; set; }

        /// <summary>
        /// Serialized under the JSON name "from", not "pushPoint", so incoming JSON must use that
        /// key.
        /// </summary>
        [JsonProperty("from")]
        public string? PushPoint { get; set; }

        [JsonProperty("tms")]
        public long Tms { get; set; }

        [JsonProperty("packList")]
        public List<BleRemoteDBXInfoPack>? PackList { get; set; }

        public BleRemoteDBXInfoSta()
        {

        }

        public BleRemoteDBXInfoSta(string devGId, string userGId, string pushPoint, long tms, List<BleRemoteDBXInfoPack> packs)
        {
            DevGId = devGId;
            UserGId = userGId;
            PushPoint = pushPoint;
            Tms = tms;
            PackList = packs;
        }

        public static bool IsLegal(BleRemoteDBXInfoSta? dbxInfo)
        {
            if (null == dbxInfo)
            {
                return false;
            }

            if (false == IsLegalGuid(dbxInfo.DevGId) || false == IsLegalGuid(dbxInfo.UserGId))
            {
                return false;
            }

            if (0 == dbxInfo.Tms)
            {
                return false;
            }

            //pack 不检查

            return true;
        }
    }

    public class BleRemoteDBXInfoPack
    {
        [JsonProperty("dbIndex")]
        public sbyte DBIndex { get; set; }

        /// <summary>
        /// Raw bytes held as a List&lt;byte&gt;, which Newtonsoft.Json writes as a JSON array of
        /// numbers, not as a Base64 string.
        /// </summary>
        [JsonProperty("dataList")]
        public List<byte>? DataList { get; set; }

        public BleRemoteDBXInfoPack()
        {

        }

        public BleRemoteDBXInfoPack(sbyte dBIndex, List<byte>? dataArr)
        {
            DBIndex = dBIndex;
            DataList = dataArr;
        }
    }

}
