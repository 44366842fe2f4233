/*
 * Supplies the header of the "Me" page: a user name, a hint line and the app version. Refresh
 * reads the cached auth info once at construction and again on every AuthInfoChanged event. Every
 * property setter raises PropertyChanged so the bound page follows login and logout without being
 * reloaded.
 */
using System;
using System.ComponentModel;
using ns.tellania.usermng.user;
using Xamarin.Forms;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Auth;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.ViewModel.Me
{
    public class MeViewModel: INotifyPropertyChanged
    {
        public MeViewModel()
        {
            DataContext.Instance.AuthInfoCache.AuthInfoChanged += (s, authInfo) =>
            {
                Refresh();
            };
            Refresh();
        }

        public void Refresh()
        {
            // A null cache entry and an entry without a user both take the not-logged-in branch.
            XUser user = DataContext.Instance.AuthInfoCache.Get()?.User;

            if (null != user)
            {
                UserName = user.Name;

                // A logged-in user has no hint line, so it is cleared rather than left holding the
                // earlier prompt.
                UserDesc = "";
            }
            else
            {
                // These placeholder texts show when nobody is logged in. The second one invites
                // the user to tap and log in.
                UserName = "未登录";

                UserDesc = "点击登录";
            }

            // The version is looked up again on every refresh through Xamarin.Forms
            // DependencyService, which returns the platform implementation registered for
            // IApplicationService.
            IApplicationService iApp = DependencyService.Get<IApplicationService>();

            VersionDesc = iApp.GetAppVersion();
        }

        private String _userName { get; set; }
        public String UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        private String _userDesc { get; set; }
        public String UserDesc
        {
            get => _userDesc;
            set
            {
                _userDesc = value;
                RaisePropertyChanged("UserDesc");
            }
        }

        private String _versionDesc { get; set; }
        public String VersionDesc
        {
            get => _versionDesc;
            set
            {
                _versionDesc = value;
                RaisePropertyChanged("VersionDesc");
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
