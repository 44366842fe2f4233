using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using ns.tellania.cmn.error;

namespace ns.tellania.xpfapi.cmn.trans.basic
{
    /// <summary>
    /// 基本传输请求Header对象
    /// </summary>
    public class XBasicTransHeader
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public XBasicTransHeader() { }

        /// <summary>
        /// 构造方法，使用所有属性
        /// </summary>
        /// <param name="info">客户端Info头部的字符串信息</param>
        /// <param name="infoSig">Info签名</param>
        /// <param name="cntSig">Content签名</param>
        public XBasicTransHeader(string info, string infoSig, string cntSig) {

            this.Info = info;

            this.InfoSig = infoSig;

            this.CntSig = cntSig;

        }

        /// <summary>
        /// info信息
        /// 其格式为一串原生文本非加密文本通过特殊加密得到,包含了必须头信息
        /// 其中必须有原生文本项：非重复字符串,一个头部info有效期
        /// 其中至少附带对方公钥节选指纹项,即一个公钥的尾部hash和
        /// 如服务端未发现此公钥在公钥管理中,则仅生成密钥注册号返回给客户端,客户端尝试向服务器再次发送公钥请求注册.
        /// info字段加密方案通过与服务端的要求,使用另一对公钥/私钥对进行加密
        /// </summary>
        [JsonProperty("info")]
        public string Info { get; set; }

        /// <summary>
        /// info的签名信息
        /// 需要使用通讯密钥进行签名
        /// </summary>
        [JsonProperty("infoSig")]
        public string InfoSig { get; set; }

        /// <summary>
        /// 内容的签名
        /// 可选，有些情况可能无法提供内容签名
        /// </summary>
        [JsonProperty("cntSig")]
        public string CntSig { get; set; }


        /// <summary>
        /// 检查头部的合法性
        /// 检查头部字段是否有必要的字段项目
        /// </summary>
        /// <param name="header">需要确认的header对象</param>
        /// <returns>如果合法返回true</returns>
        public static bool IsLegal(XBasicTransHeader header) {

            //检查头部是否为null
            if (header==null) { 
            
                // A null header fails the check rather than throwing, so callers can report
                // TransHeaderIlegal.
                return false;
            
            }
            //检查头部项目是否符合
            if (string.IsNullOrEmpty(header.Info)) {

                // Info carries the encrypted header info and is required; an empty string counts
                // the same as null.
                return false;

            }

            //检查头部项目是否符合
            if (string.IsNullOrEmpty(header.InfoSig))
            {

                // InfoSig is required too. CntSig is never checked, because a content signature is
                // optional.
                return false;

            }

            // Passing only means the required fields are present. No signature or decryption is
            // checked here.
            return true;

        }

    }
}
