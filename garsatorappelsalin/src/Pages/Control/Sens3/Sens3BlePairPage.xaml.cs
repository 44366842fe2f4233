/*
 * A modal page walks the user through pairing the phone with a device's sensing Bluetooth module.
 * The constructor shows step text with the device's BLE name, worded for iOS or for other
 * platforms. The pair button first checks that the device's BLE link is in the Work state, then
 * sends a pair request through DevVm.DevInfo. On iOS it then waits for the system pairing dialog
 * and closes the page. Elsewhere it stops the BLE connector and opens the system Bluetooth
 * settings.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System;
using ns.tellania.cmn.error;
using System.Threading.Tasks;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.Control.Sens3;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Pages.Common;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.Pages.Control.Sens3
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sens3BlePairPage : ContentPage
    {
        /// <summary>
        /// Holds the device view model passed in by the caller; every handler reads DevInfo from
        /// it.
        /// </summary>
        protected DevViewModel DevVm;

        public Sens3BlePairPage(DevViewModel devVm)
        {
            InitializeComponent();
            this.DevVm = devVm;

            // Expects DevInfo to implement ISens3Module; the shown name is generated from the
            // device's GId.
            String bleName = (devVm.DevInfo as ISens3Module).GenerateBleGapName(DevVm.GId);
            String sndDesc;

            if ("iOS" == Device.RuntimePlatform)
            {
                sndDesc = "第二步，点击下面按钮开始配对，本设备感应蓝牙名称为：<strong style=\"color:red\">" + bleName + "</strong>，您需要在<strong style=\"color:red\"> 10秒内 </strong>完成所有操作，配对失败请回到App界面重试；";
            }
            else
            {
                sndDesc = "第二步，点击下面按钮前往蓝牙设置界面搜索设备，本设备感应蓝牙名称为：<strong style=\"color:red\">" + bleName + "</strong>，您需要在<strong style=\"color:red\"> 10秒内 </strong>完成所有操作，配对失败请回到App界面重试；";
            }
            this.FindByName<Label>("lbSndStepDesc").Text = sndDesc;
            // HTML text type is needed so the strong tags render the name and time limit in red.
            lbSndStepDesc.TextType = TextType.Html;
        }

        protected void onPlayVideoBtnClicked(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // Each platform gets its own tutorial video, matching its pairing flow.
                base.Navigation.PushModalAsync(new MediaPlayerPage("感应配对视频教程", "ms-appx:///sens3_ble_pair_ios.mp4"));
            }else
            {
                base.Navigation.PushModalAsync(new MediaPlayerPage("感应配对视频教程", "ms-appx:///sens3_ble_pair_android.mp4"));
            }
        }

        protected async void onStartPairClicked(object sender, EventArgs e)
        {
            try
            {
                // Any state other than Work offers only a way back, so no request is sent over a
                // link that is not working.
                if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
                {
                    UiUtil.Confirm("蓝牙连接异常，请返回手动连接", "返回", () => {
                        base.Navigation.PopModalAsync();
                    });
                    return;
                }
                UiUtil.ShowLoading("请求配对...");

                Error error = new Error();
                if (Device.RuntimePlatform == "iOS")
                {
                    // Both branches use the current Seq and 16; only the last flag differs, true
                    // on iOS and false elsewhere.
                    error = DevVm.DevInfo.SendSetBlePairReq(DevVm.DevInfo.Seq, 16, true); //执行配对
                }else
                {
                    error = DevVm.DevInfo.SendSetBlePairReq(DevVm.DevInfo.Seq, 16, false);
                }
                
                if (!error.IsSuccess())
                {
                    // The toast shows the error number, and the finally block clears the loading
                    // indicator.
                    UiUtil.Toast(string.Format("发送配对请求失败，错误码:{0}", error.No));
                    return;
                }
                if (Device.RuntimePlatform == "iOS")
                {
                    UiUtil.ShowLoading("请在弹出的配对对话框点配对...");

                    // The five-second wait leaves time for the system pairing dialog before the
                    // completion alert appears.
                    await Task.Delay(5000);
                    UiUtil.HideLoading();

                    await UiUtil.AlertAsync("配对", "操作完成请返回，如果配对失败，返回后重新尝试打开感应", "确定", () => { });

                    await Navigation.PopModalAsync();
                }
                else
                {
                    UiUtil.ShowLoading("即将打开蓝牙设置界面,请在该界面手动配对...");
                    await Task.Delay(3000);
                    UiUtil.HideLoading();
                    DevVm.DevInfo.StopBleConnector(); //先停止蓝牙连接器，否则系统设置界面刷不出蓝牙名字
                    DependencyService.Get<IPlatformService>().OpenBtSetting(); //打开蓝牙设置界面

                    UiUtil.Confirm("如果未配对成功，返回后重试打开感应", "返回", "", (y) =>
                    {
                        base.Navigation.PopModalAsync();
                    });
                }
                
                
            }
            catch (Exception)
            {
            }
            finally{
                // Runs on every exit, including the early returns and caught exceptions, so the
                // loading indicator never stays on screen.
                UiUtil.HideLoading();
            }            
        }

        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
