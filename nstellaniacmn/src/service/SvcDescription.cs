using ns.tellania.cmn;
using ns.tellania.cmn.service;
using ns.lib.common;
using Newtonsoft.Json;
using System;

namespace ns.tellania.cmn.service
{
    /// <summary>
    /// 服务描述
    /// </summary>
    public class SvcDescription
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 基准地址
        /// </summary>
        [JsonProperty("baseAddress")]
        public string BaseAddress { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// 时间戳，毫秒数
        /// </summary>
        [JsonProperty("timeStampMs")]
        public Int64 TimeStampMs { get; set; }

        /// <summary>
        /// Leaves TimeStampMs at 0; only the constructor with arguments stamps the current time.
        /// </summary>
        public SvcDescription()
        {
        }


        /// <summary>
        /// TimeStampMs is set to the current time in milliseconds when the object is built, not
        /// when it is sent.
        /// </summary>
        public SvcDescription(string name, string ba, string ver, string status)
        {
            this.Name = name;
            this.BaseAddress = ba;
            this.Version = ver;
            this.Status = status;
            this.TimeStampMs = TimeHelper.GetNowTimeStampInMs();
        }

    }


}
