/*
 * Turns one AuthInfo snapshot into display strings for the login-info page: an account label and a
 * local login time. The values are copied once in the constructor, and each setter derives its
 * description property from the value it receives.
 */
using ns.lib.common;
using System;
using System.ComponentModel;
using garsator.app.elsalin.Data.Auth;

namespace garsator.app.elsalin.ViewModel.Me
{
    public class LoginInfoViewModel
    {
        public LoginInfoViewModel(AuthInfo authInfo)
        {
            // Reads the account through User.NoLink.No, so all of these must be non-null when the
            // view model is built.
            User = authInfo.User.NoLink.No;

            LoginTms = authInfo.LoginedTms;
        }

        private String _user { get; set; }
        public String User
        {
            get => _user;
            set
            {
                _user = value;
                RaisePropertyChanged("User");

                // Setting User also rebuilds UserDesc through that property's splitting rule.
                UserDesc = _user;
            }
        }

        private String _userDesc { get; set; }
        public String UserDesc
        {
            get => _userDesc;
            set
            {
                String[] spSegs = value.Split(" ");
                // The value is split on single spaces. Exactly two parts keep the second: "nick
                // 1380" gives "1380". One part, or three or more, keep the whole string.
                if (2 == spSegs.Length)
                {
                    _userDesc = spSegs[1];  //同时兼容昵称、帐号
                }
                else
                {
                    _userDesc = value;
                }
                
                RaisePropertyChanged("UserDesc");
            }
        }


        private Int64 _loginTms { get; set; }
        public Int64 LoginTms
        {
            get => _loginTms;
            set
            {
                _loginTms = value;
                RaisePropertyChanged("LoginTms");

                // The stored value is in milliseconds, while the helper takes seconds. Integer
                // division drops the remainder, so 1700000000999 becomes 1700000000.
                DateTime loginTmsUtc = TimeHelper.ConvertTimeStampToDateTime(_loginTms / 1000);
                DateTime loginTms = loginTmsUtc.ToLocalTime();
                // Uses the device culture's short date and short time formats, joined by one
                // space.
                LoginTmsDesc = loginTms.ToShortDateString() + " " + loginTms.ToShortTimeString();
            }
        }

        private String _loginTmsDesc { get; set; }
        public String LoginTmsDesc
        {
            get => _loginTmsDesc;
            set
            {
                _loginTmsDesc = value;
                RaisePropertyChanged("LoginTmsDesc");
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
