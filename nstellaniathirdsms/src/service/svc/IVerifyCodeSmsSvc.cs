/*
 * Service contract with the same operations as the management layer, but each wraps its result, or
 * the lack of one, in an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.thirdsms.req;
using ns.tellania.thirdsms.res;

namespace ns.tellania.thirdsms.service.svc
{
    public interface IVerifyCodeSmsSvc
    {
        XActionResult<RequestVerifyCodeRes> RequestVerifyCodeSms(RequestVerifyCodeReq req);

        XActionResult<byte> GetVerifyCodeSmsState(string seqGId);

        XActionResult VerifySmsCode(VerifySmsCodeReq req);
    }
}
