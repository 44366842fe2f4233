/*
 * Binds the login form to the shared auth cache and runs the login request. The constructor
 * subscribes to the cache's AuthInfoChanged event and fills the fields once, so the form always
 * mirrors the stored local account. Login checks the input, then the policy flag, and only then
 * calls DataContext.Instance.Login. Every outcome comes back as an Error rather than an exception.
 * The property setters raise PropertyChanged so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ns.tellania.cmn.error;
using ns.tellania.xplatformauth.res;
using ns.lib.common;
using ns.proxy.xdevdata;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Auth;

namespace garsator.app.elsalin.ViewModel.Login
{
    public class LoginViewModel : INotifyPropertyChanged
    {
        protected IMyLog Logger;
        public LoginViewModel(IMyLog logger)
        {
            Logger = logger;

            // The handler reloads the form whenever another part of the app changes the cached
            // auth info, for example after a successful login or a logout.
            DataContext.Instance.AuthInfoCache.AuthInfoChanged += (s, e) =>
            {
                RefreshLoginInfo();
            };

            // The cache may already hold a saved account before any change event fires, so the
            // fields are filled here as well.
            RefreshLoginInfo();
        }

        //自动填写本地账户与密码
        protected void RefreshLoginInfo()
        {
            LocalUserPwdSet ups = DataContext.Instance.AuthInfoCache.Get()?.LocalUPS;
            // With no cached auth info or no local set, the fields are cleared so a previous
            // account does not stay on screen.
            if (null == ups )
            {
                User = "";

                Pwd = "";

                RememberPwd = false;

                return;
            }

            User = ups.User;

            Pwd = ups.Pwd;

            // SavePwd is stored as a number, and any positive value counts as remembering the
            // password.
            RememberPwd =  ups.SavePwd > 0;
        }

        /// <summary>
        /// Checks User before Pwd and reports only the first empty field. A value made only of
        /// spaces passes both checks.
        /// </summary>
        private bool CanLogin(ref String errDesc)
        {
            if (String.IsNullOrEmpty(User))
            {
                errDesc = "账户不能为空";
                return false;
            }
            else if (String.IsNullOrEmpty(Pwd))
            {
                errDesc = "密码不能为空";
                return false;
            }

            return true;
        }

        public async Task<Error> Login()
        {
            Error err = new Error();

            try
            {
                String canLoginErrDesc = null;
                // Input errors use code -998 and are logged. The policy rejection below uses -1
                // and is not logged.
                if (!CanLogin(ref canLoginErrDesc))
                {
                    err.No = -998;

                    err.Desc = canLoginErrDesc;

                    Logger.Error(canLoginErrDesc);
                    
                    return err;
                }

                
                if (HasAcceptPrivatePolicy == false)
                {
                    err.No = -1;
                    err.Desc = "您需要同意用户使用协议与隐私政策方可登录";
                    return err;
                }
                

                // The remember flag is sent as the byte 1 or 0. On success the Error returned by
                // the data layer is handed back unchanged.
                err = await DataContext.Instance.Login(null, User, Pwd, (byte)(RememberPwd?1:0));
                if (!err.IsSuccess())
                {
                    // Replaces the data layer's description with a generic message that carries
                    // only the numeric code.
                    err.Desc = $"登录失败，错误码:{err.No}";

                    return err;
                }
            }
            catch (Exception e)
            {
                // Any exception maps to -999 and is logged, so callers never see it thrown.
                err.No = -999;

                err.Desc = $"发生异常";

                Logger.Error(e);
            }

            return err;
        }

        protected void UpdateAuthCache(String no, String pwd, byte savePwd, LoginRes res)
        {
            // When savePwd is 0, the password is replaced with null so only the account number is
            // kept locally.
            LocalUserPwdSet local = savePwd >0? new LocalUserPwdSet(no, pwd, savePwd):new LocalUserPwdSet(no, default(String), savePwd);

            AuthInfo authInfo = new AuthInfo();

            authInfo.LocalUPS = local;

            authInfo.JwtToken = res.Token;

            // Login time is taken in milliseconds. LoginInfoViewModel divides this field by 1000
            // before converting it to a date.
            authInfo.LoginedTms = TimeHelper.GetNowTimeStampInMs();

            authInfo.User = res.User;
        }

        private String _user { get; set; }
        public String User
        {
            get => _user;
            set
            {
                _user = value;

                RaisePropertyChanged("User");
            }
        }

        private String _pwd { get; set; }
        public String Pwd
        {
            get => _pwd;
            set
            {
                _pwd = value;

                RaisePropertyChanged("Pwd");
            }
        }

        private bool _hasAcceptPrivatePolicy { get; set; }

        public bool HasAcceptPrivatePolicy
        {
            get => _hasAcceptPrivatePolicy;
            set
            {
                _hasAcceptPrivatePolicy = value;
                RaisePropertyChanged("HasAcceptPrivatePolicy");
            }
        }

        private bool _rememberPwd { get; set; }
        public bool RememberPwd
        {
            get => _rememberPwd;
            set
            {
                _rememberPwd = value;
                RaisePropertyChanged("RememberPwd");
            }
        }

        #region Impl INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(String field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }

        }
        #endregion
    }
}
