/*
 * Registers by number from an auth string, passing userGId back by ref.
 */
using ns.tellania.cmn.error;

namespace ns.tellania.xregist.service.mng
{
    public interface IRegistManage
    {
        Error NoRegist(string authInfo, ref string? userGId);
    }
}
