/*
 * Defines the bind-device request, which pairs a user GID with a request string, and BindDevInfo,
 * the device description a bind carries. That description holds an id, name, source, token bytes,
 * model, software version, customer code and fingerprint record. Each type has a static IsLegal
 * that returns false at the first failed rule, so the cheaper checks run before the model and
 * token lookups.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.fid;
using ns.garsator.global.def;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace ns.tellania.xdevdata.req
{
    /// <summary>
    /// 绑定设备请求 
    /// </summary>
    public class BindDevReq : GarsatorItem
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
        public BindDevReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="request">请求</param>
        public BindDevReq(string userGId , string request)
        {
            UserGId = userGId;
            Request = request;
        }


        /// <summary>
        /// 绑定设备请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(BindDevReq req)
        {
            // A null request is rejected here rather than throwing on the property reads below.
            if (req is null) return false;

            // The user GID goes through the GID check inherited from GarsatorItem; any non-empty
            // request string passes, since its content is not examined here.
            if (!IsLegalGuid(req.UserGId) || string.IsNullOrEmpty(req.Request))
                return false;


            return true;
        }
    }


    /// <summary>
    /// 绑定设备信息
    /// </summary>
    public class BindDevInfo
    {
        /// <summary>
        /// 设备全局ID
        /// </summary>
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        [JsonProperty("from")]
        public string From { get; set; }
        
        /// <summary>
        /// 唯一识别串
        /// </summary>
        [JsonProperty("token")]
        public List<byte> Token { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        [JsonProperty("model")]
        public ushort Model { get; set; }

        /// <summary>
        /// 设备软件版本
        /// </summary>
        [JsonProperty("swVer")]
        public byte SwVer { get; set; }

        /// <summary>
        /// 客户代码
        /// </summary>
        [JsonProperty("customerCode")]
        public string CustomerCode { get; set; }

        /// <summary>
        /// 设备指纹列表
        /// </summary>
        [JsonProperty("dFId")]
        public XDevFId DFId { get; set; }


        /// <summary>
        /// 检查绑定设备信息的合法性
        /// </summary>
        /// <param name="info">绑定设备信息</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(BindDevInfo info)
        {
            if (info is null) return false;

            // DevGId is optional: null or empty skips the check, but a non-empty value must be a
            // legal GID.
            if (!string.IsNullOrEmpty(info.DevGId))
            {
                if (!GarsatorItem.IsLegalGuid(info.DevGId))
                    return false;
            }
            
            // A null or empty From fails inside the source check, so a bind needs a source whose
            // head matches a configured rule.
            if (!XDevDataFromVerify.IsLegal(info.From))
                return false;

            // 检查设备型号
            if (!XDevAppModelDef.IsDevAppModelExists(info.Model))
                return false;

            // 检查设备Token
            if (!ns.tellania.xdevdata.dev.XDev.IsTokenLegal(info.Model, info.Token))
                return false;

            // Name, SwVer, CustomerCode and DFId are not checked, so they may be null or zero
            // here.
            return true;


        }


    }
}
