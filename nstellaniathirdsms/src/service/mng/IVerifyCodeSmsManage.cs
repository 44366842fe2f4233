/*
 * Contract for the management layer: each operation returns an Error and passes results back
 * through ref arguments, with the state given as a byte.
 */
using ns.tellania.cmn.error;
using ns.tellania.thirdsms.req;
using ns.tellania.thirdsms.res;

namespace ns.tellania.thirdsms.service.mng
{
    public interface IVerifyCodeSmsManage
    {
        Error RequestVerifyCodeSms(RequestVerifyCodeReq req, ref RequestVerifyCodeRes res);

        Error GetVerifyCodeSmsState(string seqGId, ref byte state);

        Error VerifySmsCode(VerifySmsCodeReq req);
    }
}
