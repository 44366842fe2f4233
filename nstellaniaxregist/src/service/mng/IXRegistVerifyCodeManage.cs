/*
 * Requests an SMS verify code or gets info for a from value, passing text back through ref info.
 */
using ns.tellania.cmn.error;

namespace ns.tellania.xregist.service.mng
{
    public interface IXRegistVerifyCodeManage
    {
        Error RequestSmsVerifyCode(string from, ref string? info);
        Error GetInfo(string from, ref string? info);
    }
}
