using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using System.Threading.Tasks;
using ns.tellania.xpfapi.cmn.service.svc;
using ns.tellania.xpfapi.cmn.service.mng;
using ns.tellania.xpfapi.cmn.config;

namespace ns.tellania.xpfapi.cmn.trans.basic
{
    /// <summary>
    /// 基本传输Clnt端核心，如果是Proxy的话也需要这个核心组件
    /// </summary>
    public interface IXBasicTransClntCore
    {

        /// <summary>
        /// 创建XBasicTran的上下文，同时也负责发出创建的请求
        /// </summary>
        /// <returns>创建的上下文</returns>
        Task<XActionResult<XBasicTransClntContext>> CreateContext();

        /// <summary>
        /// 对原文字符串基于XBasicTrans进行加密
        /// 如果服务器上没有对应的签名密钥则会重建签名密钥，
        /// 如果使用传统公钥则仅仅进行公钥加密，
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <param name="plainCotent">原文</param>
        /// <param name="header">生成的头</param>
        /// <param name="transedContent">获取的字符串结果</param>
        /// <returns>转换结果</returns>
        Error Transform(XBasicTransClntContext ctx,
           string plainCotent,
           ref string header,
           ref string transedContent);

        /// <summary>
        /// 基于保存的通讯的密钥对服务返回的证书进行卸载
        /// </summary>
        /// <param name="transedHead">需要卸载的头部字符串</param>
        /// <param name="transedContent">需要卸载的主体AES字符串</param>
        /// <param name="ctx">上下文</param>
        /// <param name="plainContent">卸载出来的字符串结果</param>
        /// <returns>卸载结果</returns>
        Error Restore(
           string transedHead,
           string transedContent,
           XBasicTransClntContext ctx,
           ref string plainContent);

        /// <summary>
        /// 进行错误回调
        /// 方便信息配置的更新
        /// </summary>
        void ErrorCallback(int errNo);

    }
}
