/*
 * Shows the app's version page and lets the user check for an upgrade through a VersionViewModel,
 * which the constructor creates and binds. The upgrade handler fetches version info, compares the
 * newest version with the current one, and then either shows a toast or opens the upgrade path in
 * the system browser. The loading indicator stays up for the whole check and is hidden on every
 * exit.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using ns.tellania.cmn.error;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Me;

namespace garsator.app.elsalin.Pages.Me
{
    public partial class VersionPage : ContentPage
    {
        protected VersionViewModel Vm;

        public VersionPage()
        {
            InitializeComponent();
            Vm = new VersionViewModel();
            this.BindingContext = Vm;
        }

        /// <summary>
        /// 升级
        /// </summary>
        protected async void onBtnUpgrade(object sender, EventArgs e)
        {
            try
            {
                UiUtil.ShowLoading("正在获取版本信息");

                Error resp = await Vm.GetVersionInfo();
                // A failed fetch ends here with no toast from this page, and the finally block
                // still hides the loading indicator.
                if (resp.IsSuccess() == false)
                {
                    return;
                }

                // A result of zero or below ends the flow with an up-to-date toast.
                if (AppNewVersionInfo.CompareVersion(Vm.NewestVersionDesc, Vm.CurrVersionDesc) <= 0)
                {
                    UiUtil.Toast("当前已经是最新版本");
                    return;
                }

                // iOS is turned away before the browser step, so only other platforms open the
                // upgrade path.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    UiUtil.Toast("请通过App Store更新App");
                    return;
                }

                await Browser.OpenAsync(Vm.AppNewVersionInfo.BrowserUpgradePath, BrowserLaunchMode.SystemPreferred);
				
            }
            catch (Exception)
            {
                // Any exception from the fetch or from launching the browser ends in this one
                // generic toast.
                UiUtil.Toast("发生异常");
            }
            finally
            {
                UiUtil.HideLoading();
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        protected async void onBtnBackClicked(object sender, EventArgs e)
        {
            // PopModalAsync expects this page to have been pushed modally.
            await base.Navigation.PopModalAsync();
        }
    }
}
