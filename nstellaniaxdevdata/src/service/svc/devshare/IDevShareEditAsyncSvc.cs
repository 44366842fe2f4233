/*
 * Async service contract that consumes a device share by QR code and yields a ConsumeDevShareRes
 * in an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.res;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareEditAsyncSvc
    {
        public Task<XActionResult<ConsumeDevShareRes>> ConsumeDevShareByQrCodeAsync(UserGIdRequestReq req);
    }
}
