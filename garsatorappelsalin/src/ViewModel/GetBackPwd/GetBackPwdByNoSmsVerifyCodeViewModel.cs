/*
 * Drives a password-reset screen that proves ownership of a phone number with an SMS code. The
 * page calls CanReqSmsVerifyCode, then RequestSmsVerifyCode, which checks that the number is
 * registered, fetches registration info and requests the code. It then calls CanResetPassword and
 * ResetPassword, which sends the new password with the sequence id and public key kept from the
 * earlier request. Those steps share requestVerCodeNo, getInfoRes and requestVerCodeRes, so a
 * reset only works after a successful request for the same typed number. A one-second timer drives
 * the button's 60-second countdown from a timestamp held in the shared ViewModelContext.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using System.ComponentModel;

using garsator.app.elsalin.Data;

using ns.lib.common;
using ns.tellania.cmn.error;

using ns.tellania.cmn.actionResult;

using ns.tellania.xregist.res;
using Newtonsoft.Json;
using ns.garsator.encrypt;
using ns.lib.common.encrypt;
using ns.tellania.xregist;
using ns.tellania.xregist.req;
using ns.tellania.thirdsms.res;
using ns.lib.validation.no;
using ns.lib.validation;

namespace garsator.app.elsalin.ViewModel.GetBackPwd
{
    /// <summary>
    /// 忘记密码ViewModel
    /// </summary>
    public class GetBackPwdByNoSmsVerifyCodeViewModel : INotifyPropertyChanged
    {
        protected IMyLog Logger;
        /// <summary>
        /// Set by the finalizer; the timer callback checks it so the timer stops ticking.
        /// </summary>
        private bool _disposed = false;
        public GetBackPwdByNoSmsVerifyCodeViewModel()
        {
            this.Logger = DataContext.Instance.Logger;

            // The timer holds only a weak reference, so it does not keep the view model alive.
            // Once the view model is collected, TryGetTarget fails and returning false stops the
            // timer.
            WeakReference<GetBackPwdByNoSmsVerifyCodeViewModel> weakSelf = new WeakReference<GetBackPwdByNoSmsVerifyCodeViewModel>(this);
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GetBackPwdByNoSmsVerifyCodeViewModel self;
                if (weakSelf.TryGetTarget(out self) == false)
                {
                    return false;
                }

                // The button text is a bound property, so it is changed on the main thread.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (self._disposed == true)
                    {
                        return;
                    }

                    long nowTms = TimeHelper.GetNowTimeStampInMs();
                    string errDesc = null;

                    if (self.CanReqSmsVerifyCode(out errDesc) == true)
                    {
                        // A request made within the last 60 seconds shows a countdown instead of
                        // the normal label.
                        if (nowTms > ViewModelContext.Instance.LastRequestSmsVerifyCodeTms + 60 * 1000)
                        {
                            self.BtnVerCodeText = "获取验证码";
                            return;
                        }
                        else
                        {
                            // Remaining seconds are computed from whole seconds, e.g. a last
                            // request at 100000 ms with now at 130500 ms gives 100 + 60 - 130 =
                            // 30, shown as 等待30秒.
                            long remValidTms = (ViewModelContext.Instance.LastRequestSmsVerifyCodeTms / 1000 + 60 - (nowTms / 1000));

                            self.BtnVerCodeText = String.Format("等待{0}秒", remValidTms);
                        }
                    }
                    else
                    {
                        self.BtnVerCodeText = "获取验证码";
                    }
                });

                // Returning false ends the repeating timer once the finalizer has set _disposed.
                return !self._disposed;
            });
        }

        // 绑定属性
        private string _no { get; set; }
        public string No
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
                RaisePropertyChanged("No");
            }
        }

        // 绑定属性
        private string _pwd { get; set; }
        public string Pwd
        {
            get
            {
                return _pwd;
            }
            set
            {
                _pwd = value;
                RaisePropertyChanged("Pwd");
            }
        }

        // 绑定属性
        private string _confirmPwd { get; set; }
        public string ConfirmPwd
        {
            get
            {
                return _confirmPwd;
            }
            set
            {
                _confirmPwd = value;
                RaisePropertyChanged("ConfirmPwd");
            }
        }

        private bool _btnVerCodeEnable = true;
        public bool BtnVerCodeEnable
        {
            get
            {
                return _btnVerCodeEnable;
            }
            set
            {
                _btnVerCodeEnable = value;
                RaisePropertyChanged("BtnVerCodeEnable");
            }
        }

        private string _btnVerCodeText = null;
        public string BtnVerCodeText
        {
            get
            {
                return _btnVerCodeText;
            }
            set
            {
                _btnVerCodeText = value;
                RaisePropertyChanged("BtnVerCodeText");
            }
        }

        // 绑定属性
        private string _verCode { get; set; }
        public string VerCode
        {
            get
            {
                return _verCode;
            }
            set
            {
                _verCode = value;
                RaisePropertyChanged("VerCode");
            }
        }

        private bool _registBtnEnable = false;
        public bool RegistBtnEnable
        {
            get
            {
                return _registBtnEnable;
            }
            set
            {
                _registBtnEnable = value;
                RaisePropertyChanged("RegistBtnEnable");
            }
        }

        /// <summary>
        /// The number as typed when the last code request succeeded; CanResetPassword requires No
        /// to still equal it.
        /// </summary>
        protected string requestVerCodeNo = null;
        protected XRegGetRegInfoRes getInfoRes = null;      // 获取到注册信息
        protected RequestVerifyCodeRes requestVerCodeRes = null;    // 获取到验证码响应

        public string RequestVerifyCodeErrDesc { get; set; }


        #region IFC of page

        /// <summary>
        /// Checks the inputs in order and reports the first failure: empty number, a number that
        /// fails validation after GetFullPhoneNo, empty password, empty confirmation, then a
        /// mismatch. The timer calls this every second, so the validation config is reloaded on
        /// each tick.
        /// </summary>
        public bool CanReqSmsVerifyCode(out string errDesc)
        {
            if (string.IsNullOrEmpty(No) == true)
            {
                errDesc = "请输入手机号码";
                return false;
            }

            string fullNo = DataContext.Instance.GetFullPhoneNo(null, No);
            PhoneNoValidation.LoadConfig(DataContext.Instance.GetPhoneNoValidationCfg());

            if (PhoneNoValidation.IsLegalInCrSpaceNo(fullNo) == false)
            {
                errDesc = "手机号码不合法";
                return false;
            }

            if (string.IsNullOrEmpty(Pwd) == true)
            {
                errDesc = "请输入密码";
                return false;
            }

            if (string.IsNullOrEmpty(ConfirmPwd) == true)
            {
                errDesc = "请输入确认密码";
                return false;
            }

            if (Pwd != ConfirmPwd)
            {
                errDesc = "两次输入密码不一致";
                return false;
            }

            errDesc = null;
            return true;
        }

        /// <summary>
        ///  获取短信验证码
        /// </summary>
        /// <returns></returns>
        public async Task<Error> RequestSmsVerifyCode()
        {
            // Returned unchanged when every step succeeds. Each failure path fills No and Desc and
            // returns early.
            Error err = new Error();
            try
            {
                string errDesc = null;

                if (CanReqSmsVerifyCode(out errDesc) == false)
                {
                    err.No = (int)XRespErr.INNER_ILLEGAL_PARAM;
                    err.Desc = errDesc;

                    this.Logger.Error("can not request sms verify code, some param ilegal");
                    return err;
                }

                // Clears the results of any earlier request, so a failed attempt cannot leave
                // stale data for ResetPassword.
                requestVerCodeNo = null;
                getInfoRes = null;
                requestVerCodeRes = null;

                string orgNo = this.No;
                string fullNo = DataContext.Instance.GetFullPhoneNo(null, this.No);

                ns.proxy.userapi.http.UserApiSvrProxy proxy = DataContext.Instance.NetHostSite.UserApiSvrProxy;

                // A C value below 0 means the check itself failed. Otherwise an M value of 0 means
                // the number has no account, which ends the flow because a reset needs an existing
                // account.
                XActionResult<int> isUsed = await proxy.IsPhoneNoUsedAsync(fullNo);
                if (isUsed.C < 0)
                {
                    err.No = isUsed.C;

                    this.Logger.Error(String.Format("check no {0} existance failed {1}", fullNo, isUsed.C));

                    err.Desc = String.Format("检查号码失败 请保持网络畅通，稍后重试，错误码:{0}", isUsed.C);
                    return err;
                }
                else if (isUsed.M == 0)
                {
                    // 未注册
                    err.No = (int)XRespErr.USERAPI_SERVER_NO_NOT_EXISTS;

                    this.Logger.Error("no " + fullNo + " not exists");

                    err.Desc = String.Format("此号码未注册，请前前往注册页面注册");
                    return err;
                }

                // The GetAppFrom value is sent with the info request and again inside the masked
                // code request.
                string from = DataContext.Instance.GetAppFrom();
                // 第一步先获取通行证
                ns.tellania.cmn.actionResult.XActionResult<string> getInfoAr = await proxy.GetInfoAsync(from);
                if (getInfoAr.C < 0)
                {
                    err.No = getInfoAr.C;

                    this.Logger.Error(String.Format("get info failed {0}", getInfoAr.C));
                    err.Desc = String.Format("获取信息失败，请保持网络畅通，稍后重试，错误码:{0}", getInfoAr.C);
                    return err;
                }
                else
                {
                    // The info response is Base64 text that is unmasked with XDREncrypt and parsed
                    // as JSON. Its Tab, Tms and PK fields are used by the steps that follow.
                    XDREncrypt xre = new XDREncrypt(new ns.garsator.encrypt.XDMask());

                    byte[] maskData = Convert.FromBase64String(getInfoAr.M);

                    byte[] unmaskData = xre.Unmask(maskData);

                    string getInfoStr = Encoding.UTF8.GetString(unmaskData);

                    getInfoRes = JsonConvert.DeserializeObject<XRegGetRegInfoRes>(getInfoStr);
                }

                // 第二步请求短信验证码
                string data = JsonConvert.SerializeObject(new XRegReqVerifyCodeAuth()
                {
                    Ver = "1.0",
                    No = fullNo,
                    Operation = "set password by no",
                    From = from,
                });

                // Masks the request JSON by XOR with Tab repeated cyclically: byte i uses Tab[i %
                // Tab.Length], so with a 4-byte Tab, byte 5 uses Tab[1].
                byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(data);
                byte[] outputBytes = new byte[inputBytes.Length];
                for (int i = 0; i < inputBytes.Length; i++)
                {
                    outputBytes[i] = Convert.ToByte(inputBytes[i] ^ getInfoRes.Tab[i % getInfoRes.Tab.Length]);
                }
                string msk = Convert.ToBase64String(outputBytes);

                // GetInt32 returns a value from 100000 to 999998, because its upper bound is
                // exclusive. That value is sent with the masked data and the server's Tms, and the
                // whole request is then packed with PK.
                string authData = JsonConvert.SerializeObject(new XRegReqSmsVerCodeReq(System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000, 999999), msk, getInfoRes.Tms));

                string pkAuthData = DataContext.Instance.PackAuth(this.Logger, authData, getInfoRes.PK);

                XActionResult<string> arAcq = await proxy.RequestSmsVerifyCodeAsync(pkAuthData);
                if (arAcq.C < 0)
                {
                    err.No = arAcq.C;

                    this.Logger.Error(String.Format("request sms verify code failed {0}", arAcq.C));

                    err.Desc = String.Format("获取验证码失败, 请保持网络畅通，稍后重试，错误码:{0}", arAcq.C);
                    return err;
                }

                // The countdown starts here, before the response is decoded, so it runs even if
                // the decoding below throws.
                ViewModelContext.Instance.LastRequestSmsVerifyCodeTms = TimeHelper.GetNowTimeStampInMs();

                // XOR with the same cyclic Tab reverses the mask, so the response is decoded with
                // the same loop that masked the request.
                byte[] actBytes = Convert.FromBase64String(arAcq.M);
                byte[] unmask_actBytes = new byte[actBytes.Length];
                for (int i = 0; i < actBytes.Length; i++)
                {
                    unmask_actBytes[i] = Convert.ToByte(actBytes[i] ^ getInfoRes.Tab[i % getInfoRes.Tab.Length]);
                }
                string getVerCodeResStr = System.Text.Encoding.UTF8.GetString(unmask_actBytes);

                requestVerCodeRes = JsonConvert.DeserializeObject<RequestVerifyCodeRes>(getVerCodeResStr);
                // Stores the typed number rather than the full one, matching what CanResetPassword
                // compares against No.
                requestVerCodeNo = orgNo;
                this.Logger.Debug(String.Format("get verify code success"));
            }
            catch (Exception ex)
            {
                // Any exception, from a network call or JSON parsing, becomes INNER_EXCEPTION with
                // the localized message, or an empty string if that message is null.
                err.No = (int)XRespErr.INNER_EXCEPTION;
                err.Desc = Lang.XResource.ExceptionOccure ?? "";
                return err;
            }

            return err;
        }

        // 判断是否可以重设密码
        public bool CanResetPassword(out string errDesc)
        {
            // Repeats all the request checks first, so the number and both passwords must still be
            // valid when resetting.
            if (this.CanReqSmsVerifyCode(out errDesc) == false)
            {
                return false;
            }

            if (String.IsNullOrEmpty(VerCode) == true)
            {
                errDesc = "请输入验证码";
                return false;
            }

            if (BasicValidation.IsNumber(VerCode) == false)
            {
                errDesc = "验证码不合法";
                return false;
            }

            // Set only when RequestSmsVerifyCode has completed successfully.
            if (this.requestVerCodeRes == null)
            {
                errDesc = "请先获取验证码";
                return false;
            }

            // Compares the typed number, so editing it after requesting a code blocks the reset
            // until a new code is requested.
            if (this.No != requestVerCodeNo)
            {
                errDesc = "手机号码不一致";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 重设密码
        /// </summary>
        /// <returns></returns>
        public async Task<Error> ResetPassword()
        {
            Error err = new Error();

            string errDesc;

            // A validation failure is logged and returned without any network call.
            if (this.CanResetPassword(out errDesc) == false)
            {
                err.No = (int)XRespErr.INNER_ILLEGAL_PARAM;
                err.Desc = errDesc;

                this.Logger.Error(err.Desc ?? "");
                return err;
            }

            try
            {
                // Only the Md5Encrypt64 result of the password is sent. It goes with the sequence
                // id from the code response and the current time in milliseconds.
                string pwdMd5 = Md5Encrypt.Md5Encrypt64(Pwd);
                string fullNo = DataContext.Instance.GetFullPhoneNo(null, this.No);

                string from = DataContext.Instance.GetAppFrom();

                long tms = TimeHelper.GetNowTimeStampInMs();

                {
                    // 异步请求重设密码
                    string authData = JsonConvert.SerializeObject(new XRegChangePwdByNoReq()
                    {
                        SeqGId = this.requestVerCodeRes.SeqGId,

                        No = fullNo,
                        Code = VerCode,
                        Pwd = pwdMd5,
                        From = from,
                        Tms = tms,
                    });

                    // Packed with the PK received during RequestSmsVerifyCode, so this step relies
                    // on getInfoRes from that call.
                    string pkAuthData = DataContext.Instance.PackAuth(this.Logger, authData, getInfoRes.PK);

                    XActionResult arCpBNo = await DataContext.Instance.NetHostSite.UserApiSvrProxy.ResetPasswordBySmsVerifyCodeAsync(pkAuthData);

                    // The server's C code decides success through IsSuccess; on failure, Desc
                    // carries that code.
                    err.No = arCpBNo.C;
                    if (err.IsSuccess() == false)
                    {
                        this.Logger.Error(String.Format("reset pwd by sms verify code failed {0}", err.No));
                        err.Desc = String.Format("重设密码失败，错误码:{0}", err.No);
                        return err;
                    }

                    this.Logger.Debug(String.Format("reset pwd success"));
                }
            }
            catch (Exception ex)
            {
                // Unlike RequestSmsVerifyCode, this path logs the exception and leaves Desc unset.
                err.No = (int)XRespErr.INNER_EXCEPTION;
                this.Logger.Error(ex);
                return err;
            }

            return err;
        }

        #endregion // IFC of page

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        protected void RaisePropertyChanged(string field)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
        /// <summary>
        /// Runs only after the object has become unreachable; setting _disposed then lets a pending
        /// timer tick stop.
        /// </summary>
        ~GetBackPwdByNoSmsVerifyCodeViewModel()
        {
            this._disposed = true;
        }
        #endregion // INotifyPropertyChanged
    }
}
