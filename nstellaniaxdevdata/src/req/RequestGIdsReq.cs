using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req
{
    /// <summary>
    /// 请求GID请求
    /// </summary>
    public class RequestGIdsReq : GarsatorItem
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
        public RequestGIdsReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="request">请求</param>
        public RequestGIdsReq(string userGId , string request)
        {
            UserGId = userGId;
            Request = request;
        }


        /// <summary>
        /// 请求GID请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(RequestGIdsReq req)
        {
            if (req is null) return false;

            // Both a legal UserGId and a non-empty Request are required.
            if (!IsLegalGuid(req.UserGId) || string.IsNullOrEmpty(req.Request))
                return false;

            return true;
        }
    }


    /// <summary>
    /// 请求GID信息
    /// </summary>
    public class RequestGIdsInfo
    {
        /// <summary>
        /// 设备来源
        /// </summary>
        [JsonProperty("from")]
        public string From { get; set; }


        /// <summary>
        /// 操作类型
        /// 0: 弹性操作： 不指定 operation时，默认会用这个
        /// 1: 等量操作：生成 num 数量的 gId
        /// 2: 补充操作:  补充不足到 num 数量的 gId
        /// </summary>
        [JsonProperty("operation")]
        public byte Operation { get; set; }

        /// <summary>
        /// 生成数量
        /// 
        /// 0: 有多少生成多少
        /// > 0: 补齐到指定数量
        /// </summary>
        [JsonProperty("num")]
        public int Num { get; set; }


        /// <summary>
        /// 构造函数
        /// </summary>
        public RequestGIdsInfo()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="from">来源 （表述方式， 是这个设备数据表述的：指纹在这里也是有效的）</param>
        /// <param name="operation">操作类型</param>
        /// <param name="num">生成的数量 ：>=1 )</param>
        public RequestGIdsInfo(string from , byte operation , int num)
        {
            From = from;
            Operation = operation;
            Num = num;
        }


        /// <summary>
        /// 请求GID信息合法性检查
        /// </summary>
        /// <param name="info">请求GID信息</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(RequestGIdsInfo info)
        {
            // A null info object is rejected before any field is read.
            if (info is null) return false;

            // 来源
            if (!XDevDataFromVerify.IsLegal(info.From))
                return false;

            // 操作类型
            if (info.Operation <= 0 || info.Operation >= 3)
                return false;

            // 数量
            if (info.Num == 0) 
                return false;

            return true;
        }

    }
}
