/*
 * Contract for a third-party platform that sends a verify code and returns details through
 * platformDetail.
 */
using ns.tellania.cmn.error;

namespace ns.tellania.thirdsms.service.mng
{
    public interface IThirdPlatformSendSms
    {
        string PlatformCode { get; }

        Error SendVerifyCode(string no, string code, ref string platformDetail);
    }
}
