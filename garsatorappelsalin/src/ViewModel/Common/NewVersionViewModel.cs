/*
 * Presents the result of an app version check to bound views. The constructor fills every display
 * property once from an AppNewVersionInfo, adds the installed version fetched through
 * DependencyService, and picks the upgrade route to show from the runtime platform. Each setter
 * raises PropertyChanged with its own property name, so any later assignment updates bindings.
 * Nothing inside the class changes a value after construction.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;

using garsator.app.elsalin.Util;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Service;
using garsator.app.elsalin.Data;


namespace garsator.app.elsalin.ViewModel.Common
{
    /**
    * 最新版本viewModel
    */
    public class NewVersionViewModel : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Keeps the version info passed to the constructor; the display properties below are
        /// filled from it once.
        /// </summary>
        protected AppNewVersionInfo appNewVerInfo;
        #region 当前版本
        public string _currVersion { get; set; }
        public string CurrVersion
        {
            get {return _currVersion;}
            set {
                _currVersion = value;
                RaisePropertyChanged("CurrVersion");
            }
        }
        #endregion

        #region 最新版本
        private string _newestVersion { get; set; }
        public string NewestVersion
        {
            get { return _newestVersion; }
            set
            {
                _newestVersion = value;
                RaisePropertyChanged("NewestVersion");
            }
        }
        #endregion

        #region 强制升级
        private string _forceUpgrade { get; set; }
        public string ForceUpgrade
        {
            get { return _forceUpgrade; }
            set
            {
                _forceUpgrade = value;
                RaisePropertyChanged("ForceUpgrade");
            }
        }
        #endregion
        #region 最新版备注
        private string _newestVersionCommnet { get; set; }
        public string NewestVersionCommnet
        {
            get { return _newestVersionCommnet; }
            set
            {
                _newestVersionCommnet = value;
                RaisePropertyChanged("NewestVersionCommnet");
            }
        }
        #endregion
        #region 升级方式描述
        private string _upgradeMethodDesc { get; set; }
        public string UpgradeMethodDesc
        {
            get { return _upgradeMethodDesc; }
            set
            {
                _upgradeMethodDesc = value;
                RaisePropertyChanged("UpgradeMethodDesc");
            }
        }
        #endregion
        #region 浏览器升级地址
        private string _browserUpgradePath { get; set; }
        public string BrowserUpgradePath
        {
            get { return _browserUpgradePath; }
            set
            {
                _browserUpgradePath = value;
                RaisePropertyChanged("BrowserUpgradePath");
            }
        }
        #endregion
        #region Android直接升级
        private bool _browserDownLoadInstall { get; set; }
        public bool BrowserDownLoadInstall
        {
            get { return _browserDownLoadInstall; }
            set
            {
                _browserDownLoadInstall = value;
                RaisePropertyChanged("BrowserDownLoadInstall");
            }
        }
        #endregion
        #region IOS、APPSTORE升级
        private bool _appStoreUpgrade { get; set; }
        public bool AppStoreUpgrade
        {
            get { return _appStoreUpgrade; }
            set
            {
                _appStoreUpgrade = value;
                RaisePropertyChanged("AppStoreUpgrade");
            }
        }
        #endregion
        #endregion  // Properties

        #region 初始化
        /// <summary>
        /// Fills every display property in one pass. Both platform flags are cleared first, so a
        /// platform other than Android or iOS leaves both upgrade routes hidden.
        /// </summary>
        public NewVersionViewModel(AppNewVersionInfo verInfo)
        {
            appNewVerInfo = verInfo;

            //初始化
            BrowserDownLoadInstall = false;
            AppStoreUpgrade = false;
            //当前版本
            IApplicationService appService = DependencyService.Get<IApplicationService>(DependencyFetchTarget.GlobalInstance);
            CurrVersion = appService.GetAppVersion();

            //更新
            NewestVersion = verInfo.Version;
            // Any ForceUpdate above zero counts as forced and shows the yes text; zero or a
            // negative value shows the no text. For example, 1 gives 是 and 0 gives 否.
            ForceUpgrade = (0 < verInfo.ForceUpdate) ? "是" : "否";
            NewestVersionCommnet = verInfo.Feature;
            UpgradeMethodDesc = verInfo.UpgradeMethodDesc;
            BrowserUpgradePath = verInfo.BrowserUpgradePath;

            //浏览器升级下载Android
            if (Device.RuntimePlatform == "Android")
            {
                BrowserDownLoadInstall = true;
            }
            //IOS APPSTORE
            else if (Device.RuntimePlatform == "iOS")
            {
                AppStoreUpgrade = true;
            }
            else
            {
                // Do nothing
            }
        }

        #endregion //初始化
        #region 属性改变
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invokes PropertyChanged with the given name only when a handler is subscribed. Each
        /// setter above passes its own property name, so bindings re-read just that property.
        /// </summary>
        protected void RaisePropertyChanged(string field)
        {
            //根据属性名进行绑定更新
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }                   
        #endregion
            
        }
}
