/*
 * Exposes the app version, runtime platform and device details for an about page. Each property
 * calls the injected services or Device.RuntimePlatform on every read, so nothing is cached. No
 * property here raises PropertyChanged, so a bound view shows whatever it read when it bound.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Util;

namespace garsator.app.elsalin.ViewModel.Me
{
    public class SoftwareInfoViewModel : INotifyPropertyChanged
    {
        protected IPlatformService PfService;
        protected IApplicationService AppService;
        /// <summary>
        /// Both services are stored as given. Reading any property other than Platform uses one of
        /// them.
        /// </summary>
        public SoftwareInfoViewModel(IPlatformService pfSvc, IApplicationService appSvc)
        {
            PfService = pfSvc;

            AppService = appSvc;
        }

        public String AppVersion
        {
            get
            {
                return AppService.GetAppVersion();
            }
        }

        public String Platform
        {
            get
            {
                // Xamarin.Forms reports the current platform as a string such as "Android" or
                // "iOS".
                return Device.RuntimePlatform;
            }
        }

        public String Manualfacture
        {
            get
            {
                return PfService.GetDeviceManufacturer();
            }
        }

        public String Brand { get => PfService.GetDeviceBrand(); }

        public String Model { get => PfService.GetDeviceModel(); }

        public String SdkVersion { get => PfService.GetDeviceSdkVersion(); }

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
