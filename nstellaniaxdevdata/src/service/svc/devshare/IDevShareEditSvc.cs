/*
 * Synchronous service contract that consumes a device share by QR code and returns a
 * ConsumeDevShareRes.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareEditSvc
    {
        public XActionResult<ConsumeDevShareRes> ConsumeDevShareByQrCode(UserGIdRequestReq req);
    }
}
