/*
 * Manager contract that creates a device share from a request and returns it through ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req.devshare;

namespace ns.tellania.xdevdata.service.mng.devshare
{
    public interface IDevShareAddMng
    {
        public Error AddDevShare(AddDevShareReq req, ref DevShare? devShare);
    }
}
