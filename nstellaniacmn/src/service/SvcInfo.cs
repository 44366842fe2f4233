using ns.tellania.cmn;
using ns.tellania.cmn.service;
using Newtonsoft.Json;

namespace ns.tellania.cmn.service
{
    /// <summary>
    /// 服务描述
    /// </summary>
    public class SvcInfo
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 服务入口
        /// </summary>
        [JsonProperty("endpoint")]
        public SvcEndpoint Endpoint { get; set; }


        /// <summary>
        /// 负载指标(占用系统资源情况)
        /// </summary>
        [JsonProperty("load")]
        public uint Load { get; set; }

        /// <summary>
        /// 服务子系统在线时长（单位秒）
        /// </summary>
        [JsonProperty("onlineSec")]
        public uint OnlineSec { get; set; }

        /// <summary>
        /// Parameterless constructor for JSON deserialization.
        /// </summary>
        public SvcInfo()
        {
        }

        /// <summary>
        /// Load is the measure of system resource use and onSec the time online in seconds; both
        /// are unsigned, so they cannot be negative.
        /// </summary>
        public SvcInfo(string n, SvcEndpoint p, uint ld, uint onSec)
        {
            this.Name = n;
            this.Endpoint = p;
            this.Load = ld;
            this.OnlineSec = onSec;
        }

        /// <summary>
        /// Needs a Name and an endpoint that passes SvcEndpoint.IsLegal, which also requires a
        /// proxy with an address. Load and OnlineSec are not checked.
        /// </summary>
        public bool IsLegal()
        {
            if (string.IsNullOrEmpty(this.Name) || this.Endpoint == null)
                return false;

            return SvcEndpoint.IsLegal(this.Endpoint);
        }
    }
}
