using Newtonsoft.Json;

namespace ns.tellania.xpfapi.cmn.trans.basic
{
    /// <summary>
    /// 基本传输包主体部分
    /// </summary>
    public class XBasicTransBody
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public XBasicTransBody() { }

        /// <summary>
        /// 构造方法，包括所有参数
        /// </summary>
        /// <param name="pKC">Public Key Checksum</param>
        /// <param name="kk">公共密钥，以字符串存储</param>
        /// <param name="cnt">传输正文字符串</param>
        public XBasicTransBody(int pKC, string kk, string cnt) {
            // The checksum is stored as given and is not compared with KK here; any check happens
            // elsewhere.
            this.PKC = pKC;

            this.KK = kk;

            // Cnt should itself be a JSON object string, so readers can parse it a second time
            // after the outer body.
            this.Cnt = cnt;
        }

        /// <summary>
        /// 公钥的校验和
        /// </summary>
        [JsonProperty("pkc")]
        public int PKC { get; set; }

        /// <summary>
        /// 通讯密钥
        /// </summary>
        [JsonProperty("kk")]
        public string KK { get; set; }

        /// <summary>
        /// 通讯内容
        /// 同时需要确保的是，该这个字符串必须也是一个json对象
        /// </summary>
        [JsonProperty("cnt")]
        public string Cnt { get; set; }

    }
}
