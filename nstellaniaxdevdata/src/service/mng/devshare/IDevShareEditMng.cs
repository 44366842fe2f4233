/*
 * Manager contract that consumes a device share by QR code and returns the outcome through ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.mng.devshare
{
    public interface IDevShareEditMng
    {
        public Error ConsumeDevShareByQrCode(UserGIdRequestReq req, ref ConsumeDevShareRes? res);
    }
}
