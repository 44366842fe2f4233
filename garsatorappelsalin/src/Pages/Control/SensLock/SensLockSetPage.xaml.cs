/*
 * Shows a modal page for editing a device's sensing-lock settings, bound to a view model built
 * from the device's current configuration. The two restore buttons reset single values in that
 * view model. Leaving by the on-screen back button or the hardware back key runs the same flow.
 * The edited configuration is compared with the stored one, and only when they differ is the user
 * asked to confirm. A confirmed change is written through the device-info manager, and then the
 * modal is popped.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;
using Rg.Plugins.Popup.Extensions;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using ns.lib.validation;
using ns.proxy.cmn;

using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev.Control.SensLock;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Control.SensLock;
using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.Pages.Control.SensLock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensLockSetPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor from the device's sensing-lock configuration and used as the
        /// page's binding context.
        /// </summary>
        protected SensLockViewModel Vm = null;

        protected DevViewModel DevVm = null;

        /// <param name="devVm"></param>
        public SensLockSetPage(DevViewModel devVm)
        {
            this.InitializeComponent();
            this.DevVm = devVm;

            // Device info that does not implement ISensLockModule cannot be edited here. The page
            // then pops itself after a 200 ms delay on the main thread and skips the view-model
            // and label setup.
            var amod = this.DevVm.DevInfo as ISensLockModule;
            if (null == amod)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(200);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.PopModalAsync();
                    });
                });
                return;
            }
            this.Vm = new SensLockViewModel(amod.SensLockCfg);
            this.BindingContext = this.Vm;

            (this.FindByName("lbOpenBtGps") as Label).Text = (Device.iOS.Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase)) ? "3、保持手机蓝牙、定位始终开启;" : "3、保持手机蓝牙、定位始终开启;始终授予App定位、蓝牙权限，定位服务为 高精度;";
            (this.FindByName("lbCommentIgnrBatteryOpt") as Label).Text = (Device.iOS.Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase)) ? "5、省电策略为无限制或允许高耗电(不进行电池优化);" : "5、授予App 始终 访问位置信息权限;授予App蓝牙访问权限；";
            (this.FindByName("lbCommentLightScreen") as Label).IsVisible = (Device.iOS.Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase)) ? false : true;
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void onBtnChkStopTmoClicked(object sender, EventArgs e)
        {
            this.Vm.RestoreCheckStopTmoSec();
        }


        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void onBtnSensDistanceClicked(object sender, EventArgs e)
        {
            this.Vm.RestoreRssi();
        }

        protected async Task<ns.tellania.cmn.error.Error> HandleBackAsync()
        {
            var err = new ns.tellania.cmn.error.Error();

            // If Equals finds the new config matches the stored one, the method returns a
            // default-constructed Error without prompting.
            var newCfg = this.Vm.GetConfig();
            if ((this.DevVm.DevInfo as ISensLockModule).SensLockCfg.Equals(newCfg))
            {
                // no update
                return err;
            }

            // If the user declines, err stays the default-constructed Error and nothing is
            // written.
            var bok = await garsator.app.elsalin.Util.UiUtil.WaitConfirmAsync("是否保存?", "保存", "取消");
            if (bok)
            {
                err = DataContext.Instance.DevInfoMng.UpdateDevSensLockConfig(this.DevVm.GId, newCfg);
                // A failed update only shows a toast with the error number, and the caller still
                // closes the page.
                if (!err.IsSuccess())
                {
                    garsator.app.elsalin.Util.UiUtil.Toast(string.Format("更新失败，错误码：{0}", err.No));
                }

            }

            return err;
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected async void onBtnBackClicked(object sender, EventArgs e)
        {
            var err = await this.HandleBackAsync();

            // The page is popped whatever error the save step returned.
            await this.Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the system does not pop the page
            // itself. The save prompt and the modal pop then run asynchronously on the main
            // thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var err = await this.HandleBackAsync();

                await this.Navigation.PopModalAsync();
            });
            return true;
        }
    };
}
