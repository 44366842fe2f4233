/*
 * Hosts three tab views (control, device and me) in one page and switches between them by name.
 * SelectView tells the view model which tab is selected, repoints the label style aliases to the
 * style keys the view model returns, and toggles view visibility. The constructor first binds the
 * view model and selects the control tab. On Android it then checks for a newer app version in the
 * background and shows NewVersionPage modally if one is found. Finally it queues a check that
 * pushes LoginPage when no user id is stored.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Pages.Control;
using garsator.app.elsalin.Pages.DevMng;
using garsator.app.elsalin.Pages.Me;
using garsator.app.elsalin.Pages.Common;
using garsator.app.elsalin.Data;
using System.Threading.Tasks;
using garsator.app.elsalin.IService;
using ns.tellania.cmn.error;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.Pages.Login;
using garsator.app.elsalin.ViewModel;

namespace garsator.app.elsalin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavMainPage : ContentPage
    {
        /// <summary>
        /// Holds the tab selection and the style resource keys that SelectView reads. It must be
        /// assigned before the first SelectView call, or that call fails on null.
        /// </summary>
        protected NavMainPageViewModel ViewModel = null;
        protected ControlView ViewControl = null;
        protected DevMngView ViewDevice = null;
        protected MeView ViewMe = null;

        public NavMainPage()
        {
            InitializeComponent();

            // The views are looked up by their XAML names after InitializeComponent. SelectView
            // dereferences all three without null checks, so these names must match the markup.
            this.ViewControl = this.FindByName("controlView") as ControlView;
            this.ViewDevice = this.FindByName("devMngView") as DevMngView;
            this.ViewMe = this.FindByName("meView") as MeView;

            ViewModel = new NavMainPageViewModel();
            this.BindingContext = ViewModel;

            // 默认选择视图
            this.SelectView("control");

            // 检测版本信息
            IApplicationService appSvc = DependencyService.Get<IApplicationService>();
            string appVer = appSvc.GetAppVersion();
            
            if ("Android".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                string getVerInfoUrl = Device.RuntimePlatform == Device.Android
                    ? DataConfig.AndroidAppVerisonInfoUrl
                    : DataConfig.IOSAppVersionInfoUrl;

                // The version fetch runs off the UI thread so it does not block page construction.
                // Fetch errors and exceptions end with a toast and no navigation.
                Task.Run(() =>
                {
                    try {
                        AppNewVersionInfo appVerInfo = null;
                        Error err = DataContext.Instance.AndroiGetNewVersionInfo(getVerInfoUrl, ref appVerInfo);
                        if (!err.IsSuccess()) {
                            UiUtil.Toast($"获取版本信息失败，错误码: {err.No}");
                            return;
                        }

                        // Only a positive result goes on to show the update page. Zero or a
                        // negative result returns here.
                        int cmpRet = AppNewVersionInfo.CompareVersion(appVerInfo.Version, appSvc.GetAppVersion());
                        if (cmpRet <= 0)
                        {
                            return;
                        }

                        // Page navigation is marshalled back to the main thread from the
                        // background task.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Navigation.PushModalAsync(new NewVersionPage(appVerInfo));
                        });
                    } catch(Exception) {
                        UiUtil.Toast($"检测版本信息发生异常");
                    }
                });
            }

            // The login check is queued to the main thread instead of running inline, so LoginPage
            // is pushed after the constructor returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                string strUserId = DataContext.Instance.GetXUserGId();
                if (string.IsNullOrEmpty(strUserId))
                {
                    this.Navigation.PushModalAsync(new LoginPage());
                }
            });
        }

        /// <summary>
        /// Only "control", "device" and "me" change visibility. Any other name still updates the
        /// view model and the styles but leaves the views as they were.
        /// </summary>
        protected void SelectView(string name)
        {
            this.ViewModel.Select(name);

            // Each alias key is pointed at the style whose key the view model chose, which
            // restyles the tab labels. The chosen keys must exist in this page's resources.
            this.Resources["ControlTextLabelStyle"] = this.Resources[ViewModel.ControlTextLabelStyle];
            this.Resources["DeviceTextLabelStyle"] = this.Resources[ViewModel.DeviceTextLabelStyle];
            this.Resources["MeTextLabelStyle"] = this.Resources[ViewModel.MeTextLabelStyle];

            if ("control" == name)
            {
                this.ViewControl.IsVisible = true;
                // Only the control and me views are brought to front. The device view is just made
                // visible.
                this.ViewControl.SetToFront();
                this.ViewDevice.IsVisible = false;
                this.ViewMe.IsVisible = false;
            }
            else if ("device" == name)
            {
                this.ViewControl.IsVisible = false;
                this.ViewDevice.IsVisible = true;
                this.ViewMe.IsVisible = false;
            }
            else if ("me" == name)
            {
                this.ViewControl.IsVisible = false;
                this.ViewDevice.IsVisible = false;
                this.ViewMe.IsVisible = true;
                this.ViewMe.SetToFront();
            }
        }


        /// <summary>
        /// Brings the control view to front again only when it is the visible tab.
        /// </summary>
        public void AppResume()
        {
            if (ViewControl.IsVisible)
            {
                this.ViewControl.SetToFront();
            }
        }

        /// <summary>
        /// Each tap handler passes the tab name SelectView expects.
        /// </summary>
        protected void onControlSLTapped(object sender, EventArgs e)
        {
            this.SelectView("control");
        }

        protected void onDeviceSLTapped(object sender, EventArgs e)
        {
            this.SelectView("device");
        }

        protected void onMeSLTapped(object sender, EventArgs e)
        {
            this.SelectView("me");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
