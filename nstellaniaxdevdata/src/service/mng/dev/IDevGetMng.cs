/*
 * Manager contract that loads a user's device data through ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.mng.dev
{
    public interface IDevGetMng
    {
        public Error LoadUserDev(string userGId, ref LoadDevDataRes? res);
    }
}
