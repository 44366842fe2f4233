using System;
using Newtonsoft.Json;

namespace ns.tellania.xpfapi.cmn.config
{
    /// <summary>
    /// 基本传输服务端的配置对象
    /// </summary>
    public class XBasicTransSvrCfg
    {
        /// <summary>
        /// 提供OpenApi的访问地址
        /// </summary>
        [JsonProperty("getInfoPath")]
        public string GetInfoPath { get; set; }

        /// <summary>
        /// 服务私钥
        /// </summary>
        [JsonProperty("privateKey")]
        public string PrivateKey { get; set; }

        /// <summary>
        /// 服务公钥
        /// </summary>
        [JsonProperty("publicKey")]
        public string PublicKey { get; set; }

        /// <summary>
        /// 通讯密钥的有效时间
        /// </summary>
        [JsonProperty("kExpireMs")]
        public Int32 KExpireMs { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public XBasicTransSvrCfg() { }

        /// <summary>
        /// 获取可用于格式化输出的json，花括号已转义
        /// </summary>
        /// <returns>转义后的json字符串</returns>
        public string ToJsonForPrintf() {
            // Braces are doubled so the JSON can be passed as a composite format string. For
            // example {"a":1} becomes {{"a":1}}, which String.Format prints back as {"a":1}. Note
            // that this output includes PrivateKey.
            return JsonConvert.SerializeObject(this).Replace("{", "{{").Replace("}", "}}");
        }
    }
}
