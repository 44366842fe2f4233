using Newtonsoft.Json;
using Microsoft.Win32.SafeHandles;

namespace ns.tellania.xpfapi.cmn.trans.basic
{
    /// <summary>
    /// 基本传输请求 请求头中的Info信息封装对象
    /// 该机构需要加密到info字段进行传输
    /// </summary>
    public class XBasicTransHeaderInfo
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public XBasicTransHeaderInfo() { }

        /// <summary>
        /// 构造方法，使用所有参数
        /// </summary>
        /// <param name="nonStr">非重复字符串</param>
        /// <param name="pubKeySum">公钥摘要</param>
        /// <param name="tms">客户端的时间戳</param>
        public XBasicTransHeaderInfo(string nonStr, string pubKeySum, long tms) {
            // No value is checked here; IsLegal is the place where an empty NonStr is caught.
            this.NonStr = nonStr;

            // PubKeySum is stored as given; IsLegal accepts it even when it is null or empty.
            this.PubKeySum = pubKeySum;

            this.Tms = tms;
        }

        /// <summary>
        /// 非重复的字符串
        /// </summary>
        [JsonProperty("nonStr")]
        public string NonStr { get; set; }

        /// <summary>
        /// 公钥摘要
        /// 需要经过GB编码并且添加了长度信息
        /// </summary>
        [JsonProperty("pubKeySum")]
        public string PubKeySum { get; set; }

        /// <summary>
        /// 客户端的时间戳
        /// </summary>
        [JsonProperty("tms")]
        public long Tms { get; set; }


        /// <summary>
        /// 检查合法性
        /// </summary>
        /// <param name="info">需要检查的对象</param>
        /// <returns>如果合法返回true</returns>
        public static bool IsLegal(XBasicTransHeaderInfo info) {

            // A null info fails the check instead of throwing.
            if (info==null) {

                return false;

            }

            if (string.IsNullOrEmpty(info.NonStr)) { 
            
                // NonStr is the only required field. An empty nonce is rejected, while Tms may be
                // 0 and PubKeySum may be missing.
                return false;

            }

            // Passing does not check freshness or reuse; Tms and the nonce must be checked by the
            // caller.
            return true;
        }


    }
}
