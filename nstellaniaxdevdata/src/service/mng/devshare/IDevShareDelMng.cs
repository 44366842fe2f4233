/*
 * Manager contract that deletes a device share named by a user request.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.req;

namespace ns.tellania.xdevdata.service.mng.devshare
{
    public interface IDevShareDelMng
    {
        public Error DelDevShare(UserGIdRequestReq req);
    }
}
