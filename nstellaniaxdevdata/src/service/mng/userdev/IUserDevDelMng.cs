/*
 * Manager contract that deletes a user-device link named by a request.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.req;

namespace ns.tellania.xdevdata.service.mng.userdev
{
    public interface IUserDevDelMng
    {
        public Error DelUserDev(UserDevGIdReq req);
    }
}
