using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req
{
    /// <summary>
    /// 用户GID请求REQ
    /// </summary>
    public class UserGIdRequestReq : GarsatorItem
    {
        /// <summary>
        /// 用户GID
        /// </summary>
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        /// <summary>
        /// 请求
        /// </summary>
        [JsonProperty("request")]
        public string Request { get; set; }


        /// <summary>
        /// 构造函数
        /// </summary>
        public UserGIdRequestReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="request">请求</param>
        public UserGIdRequestReq(
            string userGId ,
            string request
            )
        {
            UserGId = userGId;
            Request = request;
        }


        /// <summary>
        /// 用户GID请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(UserGIdRequestReq req)
        {
            if (req is null) return false;

            // Request only needs to be non-empty; its content is not checked here.
            if (!IsLegalGuid(req.UserGId) || string.IsNullOrEmpty(req.Request))
                return false;


            return true;
        }
    }
}
