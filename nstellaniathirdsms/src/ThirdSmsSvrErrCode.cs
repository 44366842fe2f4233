/*
 * Error codes for the third-party SMS service, numbered upward from Start inside a block that ends
 * at End.
 */
namespace ns.tellania.thirdsms
{
    public enum ThirdSmsSvrErrCode:int
    {
        Start = -49400,

        SvcNotOnline = Start + 1, // -49399

        VerifyCodeSmsNotExists = Start + 2, // -49398
        VerifyCodeStateIlegal = Start + 3, // -49397
        VerifyCodeUsed = Start + 4, // -49396
        VerifyCodeTimeout = Start + 5, // -49395
        VerifyCodeError = Start + 6, //-49394

        NotMatchAllInfo = Start + 7, //-49393

        VerifyCodeSmsConfigNotEixst = Start + 8, // -49392

        CRCodeNotSupport = Start + 9, // -49391
        SendSmsFailed = Start + 10, // -49390



        /// <summary>
        /// End is -49201, so the codes between SendSmsFailed and End are unassigned within the
        /// block.
        /// </summary>
        End = Start + 199,
    }
}
