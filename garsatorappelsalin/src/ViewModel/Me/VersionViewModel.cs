/*
 * Shows the installed app version and fetches the newest published version for the current
 * platform. GetVersionInfo downloads the version record off the calling thread, keeps it in
 * AppNewVersionInfo and only then updates NewestVersionDesc, which reads from that property.
 * Results are reported to the user through toasts as well as the returned Error.
 */
using ns.tellania.cmn.error;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Util;

namespace garsator.app.elsalin.ViewModel.Me
{
    public class VersionViewModel : INotifyPropertyChanged
    {
        public VersionViewModel()
        {
            IApplicationService iApp = DependencyService.Get<IApplicationService>();

            CurrVersionDesc = iApp.GetAppVersion();
        }

        /// <summary>
        /// A null version record still returns the success Error, so callers should check
        /// AppNewVersionInfo before using it.
        /// </summary>
        public async Task<Error> GetVersionInfo()
        {
            Error err = new Error();

            try
            {
                // Only the exact string "Android" picks the Android URL. Every other platform
                // value falls back to the iOS URL.
                string getVerInfoUrl = Device.RuntimePlatform == "Android" ?
                DataConfig.AndroidAppVerisonInfoUrl : DataConfig.IOSAppVersionInfoUrl;

                AppNewVersionInfo verInfo = null;

                // The data call is synchronous and returns its record through a ref argument.
                // Task.Run moves it to the thread pool so the caller's thread is not held while it
                // runs.
                await Task.Run(() =>
                {
                    err = DataContext.Instance.AndroiGetNewVersionInfo(getVerInfoUrl, ref verInfo);
                });

                if (!err.IsSuccess())
                {
                    UiUtil.Toast($"获取版本信息失败，错误码:{err.No}");
                    return err;
                }

                if (null == verInfo)
                {
                    UiUtil.Toast($"获取版本为空");
                    return err;
                }

                UiUtil.Toast($"获取版本信息成功");

                // The record must be stored before the next line runs, because NewestVersionDesc
                // is read from AppNewVersionInfo.Version.
                _appNewVerisonInfo = verInfo;

                NewestVersionDesc = AppNewVersionInfo.Version;
            }
            catch (Exception)
            {
                // Exceptions set code -999 but leave Desc untouched. The user only sees the toast.
                err.No = -999;

                UiUtil.Toast($"发生异常");
            }

            return err;
        }

        private AppNewVersionInfo _appNewVerisonInfo { get; set; }
        /// <summary>
        /// This property has no setter and raises no change event. It only changes inside
        /// GetVersionInfo.
        /// </summary>
        public AppNewVersionInfo AppNewVersionInfo { 
            get => _appNewVerisonInfo;
        }

        private String _currVersionDesc { get; set; }
        public String CurrVersionDesc
        {
            get => _currVersionDesc;
            set
            {
                _currVersionDesc = value;
                RaisePropertyChanged("CurrVersionDesc");
            }
        }

        private String _newestVersionDesc { get; set; }
        public String NewestVersionDesc
        {
            get => _newestVersionDesc;
            set
            {
                _newestVersionDesc = value;
                RaisePropertyChanged("NewestVersionDesc");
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
