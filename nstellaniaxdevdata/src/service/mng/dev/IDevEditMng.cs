/*
 * Manager contract that renames a device or updates its info, returning the device through ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.req.dev;

namespace ns.tellania.xdevdata.service.mng.dev
{
    public interface IDevEditMng
    {
        public Error UpdateName(UpdateXDevNameReq req, ref XDev? dev);

        public Error UpdateInfo(UpdateXDevInfoReq req, ref XDev? dev);

    }
}
