using System.Collections.Generic;
using Newtonsoft.Json;

namespace ns.tellania.xpfapi.cmn.config
{
    /// <summary>
    /// Api配置项基础类
    /// </summary>
    public abstract class XApiConfigItemBase
    {
        /// <summary>
        /// API的路径
        /// </summary>
        [JsonProperty("path")]
        public string Path { get; set; }
    }

    /// <summary>
    /// API控制项的状态
    /// </summary>
    public class XApiEnableCfgItem : XApiConfigItemBase
    {
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty("state")]
        public byte State { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [JsonProperty("desc")]
        public string Desc { get; set; }
    }

    /// <summary>
    /// 传输方式配置对象
    /// </summary>
    public class XApiTransCfgItem : XApiConfigItemBase
    {
        /// <summary>
        /// 图式列表
        /// </summary>
        public List<string> Schemes { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Desc { get; set; }
    }
}
