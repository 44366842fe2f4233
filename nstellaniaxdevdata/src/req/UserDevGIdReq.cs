using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req
{
    /// <summary>
    /// 用户设备GID请求
    /// </summary>
    public class UserDevGIdReq : GarsatorItem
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
        /// 构造函数
        /// </summary>
        public UserDevGIdReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="devGId">设备GID</param>
        public UserDevGIdReq(
            string userGId ,
            string devGId
            )
        {
            UserGId = userGId;
            DevGId = devGId;
        }


        /// <summary>
        /// 用户设备GID请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(UserDevGIdReq req)
        {
            if (req is null) return false;

            // Both IDs must be legal GUIDs.
            if (!IsLegalGuid(req.UserGId) || !IsLegalGuid(req.DevGId))
                return false;

            return true;
        }
    }
}
