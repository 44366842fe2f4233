/*
 * Manager contract that binds a device from a BindDevReq and fills the response through ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.mng.dev
{
    public interface IDevAddMng
    {
        public Error BindDevice(BindDevReq req, ref BindDevRes? res);
    }
}
