/*
 * Holds the string constant that names the verify-code SMS type.
 */
namespace ns.tellania.thirdsms
{
    public class ThirdPlatformSmsType
    {
        public const string VerifyCode = "verify code";
    }
}
