using ns.tellania.cmn.actionResult;
using ns.tellania.xpfapi.cmn.req;
using ns.tellania.xpfapi.cmn.res;

namespace ns.tellania.xpfapi.cmn.service.svc
{
    /// <summary>
    /// 基本传输服务
    /// </summary>
    public interface IBasicTransSvc
    {
        /// <summary>
        /// 获取XBasicTrans传输必要的信息
        /// </summary>
        /// <param name="req">获取信息所需要的入参</param>
        /// <returns>结果</returns>
        XActionResult<ns.tellania.xpfapi.cmn.res.GetXBasicTransRes> GetBasicTransInfo(GetXBasicTransReq req);

    }
}
