/*
 * Drives phone-number registration: it validates the entered number, passwords and policy
 * acceptance, requests an SMS verification code, then submits the registration.
 * RequestSmsVerifyCode must succeed first. It stores the server session info (getInfoRes), the
 * code response (requestVerCodeRes) and the number the code was requested for, and CanRegist and
 * NoRegist read all three. A shared timestamp, LastRequestSmsVerifyCodeTms, links each request to
 * a once-per-second timer that turns the code button text into a 60-second countdown. Failures
 * come back as Error values rather than as thrown exceptions.
 */
using ns.tellania.cmn.error;
using ns.tellania.xregist;
using ns.tellania.xregist.req;
using ns.tellania.xregist.res;
using ns.lib.common;
using ns.lib.common.encrypt;
using ns.lib.validation;
using ns.lib.validation.no;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Util;
using Xamarin.Forms;
using ns.tellania.cmn.actionResult;
using ns.tellania.thirdsms.res;
using ns.tellania.usermng;
using ns.proxy.userapi.http;
using ns.garsator.encrypt;

namespace garsator.app.elsalin.ViewModel.Regist
{
    public class NoRegistViewModel : INotifyPropertyChanged
    {
        protected IMyLog Logger;
        /// <summary>
        /// Set only by the finalizer. The timer callbacks read it to stop themselves.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Holds the number as typed (not the full number) at the last successful code request.
        /// CanRegist refuses registration if No has changed since then.
        /// </summary>
        protected string requestVerCodeNo;
        /// <summary>
        /// Session data decoded from the GetInfoAsync reply. Its table Tab, timestamp Tms and key
        /// PK are used by both the code request and the registration.
        /// </summary>
        protected XRegGetRegInfoRes getInfoRes;
        protected RequestVerifyCodeRes requestVerCodeRes;

        public NoRegistViewModel()
        {
            this.Logger = DataContext.Instance.Logger;
            // The timer keeps only a weak reference, so it does not keep the view model alive.
            // Once the view model is collected or finalized, the callback returns false and
            // Device.StartTimer stops repeating.
            WeakReference<NoRegistViewModel> weakSelf = new WeakReference<NoRegistViewModel>(this);
            Device.StartTimer(TimeSpan.FromSeconds(1), delegate {
                NoRegistViewModel self;
                if (!weakSelf.TryGetTarget(out self) || self._disposed)
                {
                    return false;
                }
                // Button text changes are posted to the main thread, where the bound controls
                // react to PropertyChanged.
                Device.BeginInvokeOnMainThread(delegate () {
                    if (self._disposed)
                    {
                        return;
                    }
                    long now = TimeHelper.GetNowTimeStampInMs();
                    string errDesc = null;
                    // The countdown shows only while the form is valid. Invalid input shows the
                    // plain button text even during the waiting period.
                    if (self.CanReqSmsVerifyCode(ref errDesc))
                    {
                        
                        // The countdown ends 60000 ms after the last request time, which is read
                        // from the shared ViewModelContext.
                        if(now> ViewModelContext.Instance.LastRequestSmsVerifyCodeTms+60000)
                        {
                            self.BtnVerCodeText = "获取验证码";
                            return;
                        }
                        long justNow = ViewModelContext.Instance.LastRequestSmsVerifyCodeTms;
                        // Computes the whole seconds left from truncated second counts. With the
                        // last request at 1,000,000 ms and now at 1,030,500 ms, the result is 1000
                        // + 60 - 1030 = 30.
                        long wait = justNow / 1000 + 60 - now / 1000;
                        self.BtnVerCodeText = string.Format("等待{0}秒", wait);
                    }
                    else
                    {
                        self.BtnVerCodeText = "获取验证码";
                    }
                });

                return !self._disposed;
            });
        }

        /// <summary>
        /// The checks run in a fixed order and only the first failure is written to errDesc: policy
        /// accepted, number present, full number passing PhoneNoValidation, password present,
        /// confirmation present, then the two passwords equal.
        /// </summary>
        public bool CanReqSmsVerifyCode(ref string errDesc)
        {
            if (!this.HasAcceptPrivatePolicy)
            {
                errDesc = "请先阅读页面底部《丰骑仕用户协议和隐私政策》";

                return false;
            }
            if (string.IsNullOrEmpty(No))
            {
                errDesc = "请输入手机号码";

                return false;
            }
            string fullNo = DataContext.Instance.GetFullPhoneNo(null, No);
            // The validation config is reloaded on every call, which includes each timer tick.
            PhoneNoValidation.LoadConfig(DataContext.Instance.GetPhoneNoValidationCfg());
            if (!PhoneNoValidation.IsLegalInCrSpaceNo(fullNo))
            {
                errDesc = "手机号码不合法";

                return false;
            }
            if (string.IsNullOrEmpty(Pwd))
            {
                errDesc = "请输入密码";

                return false;
            }
            if (string.IsNullOrEmpty(ConfirmPwd))
            {
                errDesc = "请输入确认密码";

                return false;
            }
            if (Pwd != ConfirmPwd)
            {
                errDesc = "两次输入密码不一致";

                return false;
            }
            return true;
        }

        /// <summary>
        /// Any exception in the flow, such as a network, Base64 or JSON failure, is turned into
        /// INNER_EXCEPTION. On success, the Error is returned exactly as it was constructed.
        /// </summary>
        public async Task<Error> RequestSmsVerifyCode()
        {
            Error err = new Error();
            try
            {
                string errDesc = null;
                if (!CanReqSmsVerifyCode(ref errDesc))
                {
                    err.No = (int)XRespErr.INNER_ILLEGAL_PARAM;
                    err.Desc = errDesc;
                    Logger.Error(string.Format("can not request sms verify code, some param ilegal"));

                    return err;
                }
                // Earlier request results are cleared first. If the flow fails part-way, CanRegist
                // then reports that no code has been requested.
                this.requestVerCodeNo = null;
                this.getInfoRes = null;
                this.requestVerCodeRes = null;

                string orgNo = this.No;
                string fullNo = DataContext.Instance.GetFullPhoneNo(null, No);
                UserApiSvrProxy userApiSvc = DataContext.Instance.NetHostSite.UserApiSvrProxy;
                XActionResult<int> isUsed = await userApiSvc.IsPhoneNoUsedAsync(fullNo);
                // A negative C means the call failed. An M above zero means the number is already
                // registered.
                if (isUsed.C < 0)
                {
                    err.No = isUsed.C;
                    err.Desc = string.Format("检查号码失败，请保持网络畅通，稍后重试，错误码:{0}", isUsed.C);
                    Logger.Error(string.Format("check no {0} existance failed {1}", fullNo, isUsed.C));

                    return err;
                }
                if(isUsed.M>0)
                {
                    err.No = (int)UserMngSvrErrCode.NoAlreadyUsed;
                    err.Desc = string.Format("此号码已经注册，可以直接登录");
                    Logger.Error(string.Format("no {0} has registed", fullNo));

                    return err;
                }

                string from = DataContext.Instance.GetAppFrom();
                XActionResult<string> getInfoRet = await userApiSvc.GetInfoAsync(from);
                if (getInfoRet.C < 0)
                {
                    err.No = getInfoRet.C;
                    err.Desc = string.Format("获取信息失败，请保持网络畅通，稍后重试，错误码:{0}", getInfoRet.C);
                    Logger.Error(string.Format("get info failed {0}", getInfoRet.C));

                    return err;
                }

                // The GetInfoAsync payload is Base64 text. Its bytes are unmasked with
                // XDREncrypt/XDMask and read as UTF-8 JSON.
                XDREncrypt encHlp = new XDREncrypt(new XDMask());
                byte[] encrypedTabB64 = Convert.FromBase64String(getInfoRet.M);
                byte[] encrypedTab = encHlp.Unmask(encrypedTabB64);
                string jsonGetInfoRet = System.Text.Encoding.UTF8.GetString(encrypedTab);
                this.getInfoRes = JsonConvert.DeserializeObject<XRegGetRegInfoRes>(jsonGetInfoRet);

                string rawReqVerCodeJson = JsonConvert.SerializeObject(new XRegReqVerifyCodeAuth() { 
                    Ver = "1.0",
                    No = fullNo,
                    Operation = "no regist",
                    From = from
                });
                byte[] rawReqVerCodeBa = Encoding.UTF8.GetBytes(rawReqVerCodeJson);
                byte[] encryptedRawReqVerCodeBa = new byte[rawReqVerCodeBa.Length];
                // Each byte is XORed with the table byte at index i modulo the table length, so a
                // 4-byte table is reused from byte 4 onward. An empty table throws, and the flow
                // ends in the catch.
                for (int i = 0; i < rawReqVerCodeBa.Length; i++)
                {
                    encryptedRawReqVerCodeBa[i] =Convert.ToByte(rawReqVerCodeBa[i]^getInfoRes.Tab[i%getInfoRes.Tab.Length]);
                }
                string encryptedRawReqVerCodeB64=Convert.ToBase64String(encryptedRawReqVerCodeBa);
                // Random.Next's upper bound is exclusive, so the number is between 100000 and
                // 999998.
                string reqSmsVerCodeJson = JsonConvert.SerializeObject(new XRegReqSmsVerCodeReq(new Random().Next(100000, 999999), encryptedRawReqVerCodeB64, getInfoRes.Tms));
                string rawReqMsg = DataContext.Instance.PackAuth(Logger, reqSmsVerCodeJson, getInfoRes.PK);
                XActionResult<string> reqVerCodeRet = await userApiSvc.RequestSmsVerifyCodeAsync(rawReqMsg);
                if (reqVerCodeRet.C < 0)
                {
                    err.No = reqVerCodeRet.C;
                    err.Desc = string.Format("获取验证码失败, 请保持网络畅通，稍后重试，错误码:{0}", reqVerCodeRet.C);
                    Logger.Error(string.Format("request sms verify code failed {0}", reqVerCodeRet.C));

                    return err;
                }
                // The timestamp is recorded before the reply is decoded, so the countdown starts
                // even if decoding later throws.
                ViewModelContext.Instance.LastRequestSmsVerifyCodeTms = TimeHelper.GetNowTimeStampInMs();

                byte[] reqVerCodeEncryptedB64Ba = Convert.FromBase64String(reqVerCodeRet.M);
                byte[] reqVerCodeEncryptedBa = new byte[reqVerCodeEncryptedB64Ba.Length];
                // The reply is decoded with the same table XOR. XORing a byte with the same table
                // byte twice restores the original.
                for (int i = 0; i < reqVerCodeEncryptedB64Ba.Length; i++)
                {
                    reqVerCodeEncryptedBa[i] = Convert.ToByte(reqVerCodeEncryptedB64Ba[i] ^ getInfoRes.Tab[i % getInfoRes.Tab.Length]);
                }
                string reqVerCodeJson = Encoding.UTF8.GetString(reqVerCodeEncryptedBa);
                this.requestVerCodeRes= JsonConvert.DeserializeObject<RequestVerifyCodeRes>(reqVerCodeJson);
                // Stores the number as typed, captured before the awaits, so edits made while
                // waiting do not change what CanRegist compares against.
                this.requestVerCodeNo = orgNo;

                Logger.Debug(string.Format("get verify code success"));
            }
            catch (Exception)
            {
                err.No = (int)XRespErr.INNER_EXCEPTION;
                err.Desc = string.Format(@"发生异常，请输入正确信息，稍后重试");

                return err;
            }

            return err;
        }

        /// <summary>
        /// Extends CanReqSmsVerifyCode with three more checks: the code is numeric, a code request
        /// has completed, and the number is unchanged since that request.
        /// </summary>
        public bool CanRegist(ref string errDesc)
        {
            if(!CanReqSmsVerifyCode(ref errDesc))
            {
                return false;
            }
            if (string.IsNullOrEmpty(VerCode))
            {
                errDesc = "请输入验证码";

                return false;
            }
            if (!BasicValidation.IsNumber(VerCode))
            {
                errDesc = "验证码不合法";

                return false;
            }
            if (null==requestVerCodeRes)
            {
                errDesc = "请先获取验证码";

                return false;
            }
            if (No != requestVerCodeNo)
            {
                errDesc = "手机号码不一致";

                return false;
            }

            return true;
        }

        /// <summary>
        /// A validation failure returns before the try block, so HideLoading in the finally block
        /// runs only once the network request is attempted.
        /// </summary>
        public async Task<Error> NoRegist()
        {
            Error err = new Error();
            string errDesc = null;
            if (!CanRegist(ref errDesc))
            {
                err.No = (int)XRespErr.INNER_ILLEGAL_PARAM;
                err.Desc = errDesc;

                return err;
            }
            try
            {
                // The password is sent as the Md5Encrypt64 result, not as typed.
                string pwdEncoded= Md5Encrypt.Md5Encrypt64(Pwd);
                string fullNo= DataContext.Instance.GetFullPhoneNo(null, No);
                string from = DataContext.Instance.GetAppFrom();
                // SeqGId ties the registration to the earlier code request. Tms, and the PK passed
                // to PackAuth, come from the same session info.
                XRegNoRegistReq regReq = new XRegNoRegistReq()
                {
                    SeqGId = requestVerCodeRes.SeqGId,
                    No = fullNo,
                    Code = VerCode,
                    Pwd = pwdEncoded,
                    From = from,
                    Tms = getInfoRes.Tms
                };
                string rawReqContentStr = JsonConvert.SerializeObject(regReq);
                string rawReqMsg = DataContext.Instance.PackAuth(Logger, rawReqContentStr, getInfoRes.PK);
                XActionResult<string> regRet= await DataContext.Instance.NetHostSite.UserApiSvrProxy.NoRegistAsync(rawReqMsg);
                if (regRet.C < 0)
                {
                    err.No = regRet.C;
                    err.Desc = string.Format("注册失败，错误码:{0}", err.No);
                    Logger.Error(string.Format("no {0} regist failed {1}", regReq.No, err.No));

                    return err;
                }
                Logger.Error(string.Format("no {0} regist success", regReq.No));

                return err;
            }
            catch (Exception ex) {
                err.No = (int)XRespErr.INNER_EXCEPTION;
                Logger.Error(ex);

                return err;
            }
            finally {
                UiUtil.HideLoading();
            }
        }

        protected string _no;
        public string No
        {
            get { return _no; }
            set { _no = value; RaisePropertyChanged("No"); }
        }
        protected string _pwd;
        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value; RaisePropertyChanged("Pwd"); }
        }
        protected string _confirmPwd;
        public string ConfirmPwd
        {
            get { return _confirmPwd; }
            set { _confirmPwd = value; RaisePropertyChanged("ConfirmPwd"); }
        }
        protected bool _btnVerCodeEnable = true;
        public bool BtnVerCodeEnable
        {
            get { return _btnVerCodeEnable; }
            set { _btnVerCodeEnable = value; RaisePropertyChanged("BtnVerCodeEnable"); }
        }
        protected string _btnVerCodeText;
        public string BtnVerCodeText
        {
            get { return _btnVerCodeText; }
            set { _btnVerCodeText = value; RaisePropertyChanged("BtnVerCodeText"); }
        }
        protected string _verCode;
        public string VerCode
        {
            get { return _verCode; }
            set { _verCode = value; RaisePropertyChanged("VerCode"); }
        }
        protected bool _hasAcceptPrivatePolicy;
        public bool HasAcceptPrivatePolicy
        {
            get { return _hasAcceptPrivatePolicy; }
            set { _hasAcceptPrivatePolicy = value; RaisePropertyChanged("HasAcceptPrivatePolicy"); }
        }
        protected bool _registBtnEnable;
        public bool RegistBtnEnable
        {
            get { return _registBtnEnable; }
            set { _registBtnEnable = value; RaisePropertyChanged("RegistBtnEnable"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }

        /// <summary>
        /// Marks the instance as finalized so that a timer callback still holding a strong
        /// reference to it stops on its next check.
        /// </summary>
        ~NoRegistViewModel()
        {
            _disposed = true;
        }
    }
}
