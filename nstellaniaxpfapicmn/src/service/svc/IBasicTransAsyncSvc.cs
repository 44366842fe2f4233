using System.Threading.Tasks;
using ns.tellania.cmn.actionResult;
using ns.tellania.xpfapi.cmn.req;
using ns.tellania.xpfapi.cmn.res;

namespace ns.tellania.xpfapi.cmn.service.svc
{
    /// <summary>
    /// 基本传输异步服务
    /// </summary>
    public interface IBasicTransAsyncSvc
    {
        /// <summary>
        /// 获取XBasicTrans传输必要的信息
        /// </summary>
        /// <param name="req">获取信息所需要的入参</param>
        /// <returns>结果</returns>
        Task<XActionResult<GetXBasicTransRes>> GetBasicTransInfoAsync(GetXBasicTransReq req);
    }
}
