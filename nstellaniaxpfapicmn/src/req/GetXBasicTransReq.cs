using Newtonsoft.Json;
using ns.tellania.cmn;

namespace ns.tellania.xpfapi.cmn.req
{
    /// <summary>
    /// 获取BasicTran关于传输头信息的请求对象
    /// </summary>
    public class GetXBasicTransReq:ns.tellania.cmn.GarsatorItem
    {
        /// <summary>
        /// 关于请求的字符串
        /// 这是一个需要进行公共密钥加解密的对象，有效载荷与服务端约定
        /// </summary>
        public string Request { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public GetXBasicTransReq() { }

        /// <summary>
        /// 构造方法，使用所有属性
        /// </summary>
        /// <param name="request">请求的信息</param>
        public GetXBasicTransReq(string request) {
            // The string is stored as given; encrypting and decrypting it is up to the two sides.
            this.Request = request;
        }
    }
}
