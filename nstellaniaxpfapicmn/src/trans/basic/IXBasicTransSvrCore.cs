using ns.tellania.cmn.error;
using ns.tellania.xpfapi.cmn.req;
using ns.tellania.xpfapi.cmn.res;

namespace ns.tellania.xpfapi.cmn.trans.basic
{
    /// <summary>
    /// 基本传输后台核心对象
    /// </summary>
    public interface IXBasicTransSvrCore
    {
        /// <summary>
        /// 获取基本传输的必须信息
        /// 这个信息没有加密
        /// </summary>
        /// <param name="req">请求</param>
        /// <param name="res">响应</param>
        /// <returns>错误信息</returns>
        Error GetInfo(
            GetXBasicTransReq req,
            ref GetXBasicTransRes res);

        /// <summary>
        /// 对原文字符串基于服务端接口加密
        /// 需要使用后台基本传输签名和组织头部信息
        /// 如果服务器上没有对应的签名密钥则会重建签名密钥，
        /// 如果使用传统公钥则仅仅进行公钥加密，
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <param name="plainCotent">原文</param>
        /// <param name="header">生成的头</param>
        /// <param name="transedContent">获取的字符串结果</param>
        /// <returns>转换结果</returns>
        Error Transform(
            XBasicTransSvrContext ctx,
            string plainCotent, 
            ref string header, 
            ref string transedContent);

        /// <summary>
        /// 基于服务端的配置对象卸载客户端的证书
        /// </summary>
        /// <param name="transHead">传输头部的Base64字符串</param>
        /// <param name="httpContent">Http请求的正文，这里的内容有可能是基于密钥加密的</param>
        /// <param name="restoredContent">卸载出来的,可能为空</param>
        /// <param name="ctx">客户端上下文</param>
        /// <returns>卸载结果</returns>
        Error Restore(
            string transHead, 
            string httpContent,
            ref string restoredContent,
            ref XBasicTransSvrContext ctx);
    }
}
