using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.wave
{
    /// <summary>
    /// 获取客户型号动作波形的请求
    /// </summary>
    public class GetCustomerMVActionWaveReq : GarsatorItem
    {
        /// <summary>
        /// 用户GID
        /// </summary>
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        /// <summary>
        /// 设备GID
        /// </summary>
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        [JsonProperty("customerId")]
        public uint CustomerId { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        [JsonProperty("model")]
        public ushort Model { get; set; }

        /// <summary>
        /// 设备软件版本
        /// </summary>
        [JsonProperty("version")]
        public byte Version { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GetCustomerMVActionWaveReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="devGId">设备GID</param>
        /// <param name="cstId">客户ID</param>
        /// <param name="model">设备型号</param>
        /// <param name="ver">设备软件版本</param>
        public GetCustomerMVActionWaveReq(
            string userGId , 
            string devGId , 
            uint cstId ,
            ushort model ,
            byte ver
            )
        {
            UserGId = userGId;
            DevGId = devGId;
            CustomerId = cstId;
            Model = model;
            Version = ver;
        }

        /// <summary>
        /// 获取客户型号动作波形的请求合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(GetCustomerMVActionWaveReq req)
        {
            if (req is null) return false;

            // CustomerId, Model and Version are not checked. Any value passes.
            if (!IsLegalGuid(req.UserGId) || !IsLegalGuid(req.DevGId))
                return false;

            return true;
        }
    }
}
