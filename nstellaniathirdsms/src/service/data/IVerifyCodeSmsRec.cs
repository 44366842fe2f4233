/*
 * Storage contract for verify-code SMS records: add one, read one by SeqGId into a ref argument,
 * and update one.
 */
using ns.tellania.thirdsms.verifycode;
using ns.tellania.thirdsms.verifycode.data;
using ns.tellania.cmn.error;

namespace ns.tellania.thirdsms.service.data
{
    public interface IVerifyCodeSmsRec
    {
        Error Add(AddVerifyCodeSmsRecData addData);

        Error Get(string seqGId, ref VerifyCodeSmsInfo info);

        Error Update(VerifyCodeSmsInfo info);
    }
}
