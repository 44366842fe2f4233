/*
 * States of a verify-code SMS, stored as a byte.
 */
namespace ns.tellania.thirdsms
{
    public enum VerifyCodeSmsState:byte
    {
        SendFailed = 0,
        SendSuccess = 1,
        Used = 2,
    }
}
