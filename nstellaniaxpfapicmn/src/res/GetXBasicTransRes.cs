using System;
using Newtonsoft.Json;

namespace ns.tellania.xpfapi.cmn.res
{
    /// <summary>
    /// 获取XBasic传输所需要的头部信息以及加密算法信息
    /// </summary>
    public class GetXBasicTransRes: ns.tellania.cmn.GarsatorItem
    {
        /// <summary>
        /// 用于传输服务的公钥
        /// </summary>
        [JsonProperty("pk")]
        public string PK { get; set; }

        /// <summary>
        /// 服务器的时间戳
        /// </summary>
        [JsonProperty("tms")]
        public long Tms { get; set; }

        /// <summary>
        /// 加密密钥的有效时间
        /// </summary>
        [JsonProperty("kExpireMs")]
        public Int32 KExpireMs { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public GetXBasicTransRes() { }

        /// <summary>
        /// 构造方法，使用所有参数
        /// </summary>
        /// <param name="pK">公钥</param>
        /// <param name="tms">时间戳</param>
        /// <param name="kExpireMs">密钥的过期时间</param>
        public GetXBasicTransRes(string pK, long tms, Int32 kExpireMs) {
            // PK, Tms and KExpireMs are stored without checks; the caller must supply a valid key
            // and a positive expiry.
            this.PK = pK;

            // Tms is the server's clock, which the client can compare with its own to find the
            // clock difference.
            this.Tms = tms;

            // KExpireMs is in milliseconds and is an Int32, so the most it can hold is about 24.8
            // days.
            this.KExpireMs = kExpireMs;
        }
    }

}
