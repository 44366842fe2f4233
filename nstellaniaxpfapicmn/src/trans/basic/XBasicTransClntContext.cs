using System.Collections.Generic;
using Newtonsoft.Json;

namespace ns.tellania.xpfapi.cmn.trans.basic
{
    /// <summary>
    /// 基本传输客户端的上下文
    /// </summary>
    public class XBasicTransClntContext
    {
        #region public json property

        /// <summary>
        /// 保存通讯密钥
        /// </summary>
        [JsonProperty("kArr")]
        public List<byte> KArr { get; set; }

        /// <summary>
        /// 头部信息
        /// </summary>
        [JsonProperty("headerInfo")]
        public XBasicTransHeaderInfo HeaderInfo { get; set; }

        /// <summary>
        /// 头部信息字符串
        /// 需要从这个字符串恢复
        /// </summary>
        [JsonProperty("headerInfoStr")]
        public string HeaderInfoStr { get; set; }

        /// <summary>
        /// 头部信息签名字符串
        /// 需要验证该字符串的合法性
        /// </summary>
        [JsonProperty("headerInfoSig")]
        public string HeaderInfoSig { get; set; }

        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public XBasicTransClntContext() { }


    }
}
