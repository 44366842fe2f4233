/*
 * Carries a request to link a user to a device, with a source string that IsLegal matches against
 * the configured source rules. The check requires both GIDs to be legal and the source to match,
 * and fails at the first rule broken.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.userdev
{
    /// <summary>
    /// 添加用户设备请求
    /// </summary>
    public class AddUserDevReq : GarsatorItem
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
        /// 来源
        /// </summary>
        [JsonProperty("from")]
        public string From { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUserDevReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="devGId">设备GID</param>
        /// <param name="from">来源（主要是用于认证用户是否具有该添加类型的权限）</param>
        public AddUserDevReq(
            string userGId , 
            string devGId , 
            string from
            )
        {
            // Arguments are stored as given; nothing is checked until IsLegal.
            UserGId = userGId;
            DevGId = devGId;
            From = from;
        }


        /// <summary>
        /// 添加用户设备请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(AddUserDevReq req)
        {
            if (req is null) return false;

            if (!IsLegalGuid(req.UserGId) || !IsLegalGuid(req.DevGId))
                return false;

            // An empty From fails, and a non-empty one needs a rule with the same head whose
            // items, if any, all appear in its body.
            if (!XDevDataFromVerify.IsLegal(req.From))
                return false;

            return true;
        }
    }
}
