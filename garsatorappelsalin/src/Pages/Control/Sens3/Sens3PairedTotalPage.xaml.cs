/*
 * A modal page, bound to a Sens3ManageViewModel, that clears every Bluetooth pairing stored on a
 * device. The clear handler first requires the BLE network state to be Work and asks the user to
 * confirm. It then sends a delete-pairing request of type Total with the device's Seq, waits,
 * sends a reset request and waits again. Afterwards it stops the BLE connector, opens the system
 * Bluetooth settings so the phone-side pairing can be removed by hand, and closes the page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ns.tellania.cmn.error;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Control.Sens3;

namespace garsator.app.elsalin.Pages.Control.Sens3
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sens3PairedTotalPage : ContentPage
    {
        /*****************
        *                       属性 变量
        *****************/
        protected Sens3ManageViewModel Vm;

        /*****************
        *                       构造函数
        *****************/
        public Sens3PairedTotalPage(Sens3ManageViewModel vm)
        {
            InitializeComponent();
            // The same view model serves as binding context and as the handlers' source of
            // DevVm.DevInfo and GapName.
            Vm = vm;
            BindingContext = vm;
        }

        /*****************
        *                       方法
        *****************/

        /**
         * 点击事件处理
         */
        protected async void onBtnClearAllPairedClicked(object sender, EventArgs e)
        {
            // 蓝牙网络须处于工作状态
            if (XDevBleNetworkState.Work != Vm.DevVm.DevInfo.BleNetworkState)
            {
                // Nothing is sent here, and the page closes only after the user taps the dialog
                // button, because the pop sits in the callback.
                UiUtil.Confirm("蓝牙网络连接异常，无法完成操作", "返回", () =>
                {
                    Navigation.PopModalAsync();
                });
                return;
            }

            // 清理确认
            if (!await UiUtil.WaitConfirmAsync("该操作会导致设备与所有手机感应失效，手机必须与设备感应蓝牙重新配对才能恢复感应，确定要清除吗？",
                "确定清除", "返回"))
            {
                // Declining leaves the page open with nothing sent.
                return;
            }

            // 通知设备
            Error sendBleDevPairClearError = Vm.DevVm.DevInfo.SendDelBlePairReq(Vm.DevVm.DevInfo.Seq, ns.protocol.xdev.common.bt.DevDelBtPairType.Total);
            if (!sendBleDevPairClearError.IsSuccess())
            {
                // On a failed send the toast shows the error's No value, the page closes, and no
                // reset request follows.
                UiUtil.Toast(String.Format("清除所有配对信息失败，错误码：{0}", sendBleDevPairClearError.No));
                await Navigation.PopModalAsync();
                return;
            }

            // The overlay spans two fixed waits, 1000 ms before the reset request and 3000 ms
            // after it, about 4 seconds in all.
            UiUtil.ShowLoading("清理中...");

            // 延迟
            await Task.Delay(1000);

            // 此时配对信息已清除，发重启
            Vm.DevVm.DevInfo.SendResetReq();

            // 延迟
            await Task.Delay(3000);

            UiUtil.HideLoading();

            // 断开蓝牙连接
            Vm.DevVm.DevInfo.StopBleConnector();

            //取消配对引导
            if (Device.RuntimePlatform == Device.iOS)
            {
                //ios 取消配对
                await UiUtil.AlertAsync("取消配对", "即将打开设置界面，请自行前往蓝牙设置界面，如果本机存在与 " + Vm.GapName + " 的配对，请手动取消", "去取消配对", () =>
                {});
            }
            else
            {
                //非ios 取消配对
                await UiUtil.AlertAsync("取消配对", "即将打开蓝牙设置界面，如果本机存在与 " + Vm.GapName + " 的配对，请手动取消", "去取消配对", () =>
                {});
            }
            

            //打开系统设置界面
            DependencyService.Get<IPlatformService>().OpenBtSetting();

            //提示用户如何取消
            await UiUtil.AlertAsync("取消配对", "如果您未清理本与 " + Vm.GapName + " 的配对，可自行前往蓝牙设置界面取消", "返回", () =>
            {});


            // 返回
            await Navigation.PopModalAsync();
        }

        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            // Back closes the modal without awaiting it.
            Navigation.PopModalAsync();
        }
    }
}
