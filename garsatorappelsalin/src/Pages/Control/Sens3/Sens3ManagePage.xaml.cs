/*
 * Shows and edits a connected device's automatic-sensing configuration and its Bluetooth pairing
 * summary, held in a Sens3ManageViewModel. The constructor binds the view model, then subscribes
 * to device events whose handlers move updates onto the main thread. On appearing,
 * CheckBleNetAndLoadConfigAsync reconnects Bluetooth if it is stopped or failed, then requests and
 * polls for the config and pair summary. Saving runs CheckAndAdjustSomeSens3Config, which checks
 * and corrects the config in place, then converts it and sends it. Every path that pops the page
 * detaches the device events first, so the handlers stop updating a closed page.
 */
using ns.tellania.cmn.error;
using ns.tellania.xpfapi.cmn;
using ns.lib.common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.Args;
using garsator.app.elsalin.Data.Dev.Bt;
using garsator.app.elsalin.Data.Dev.Control.Sens3;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Control.Sens3;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ns.tellania.xdevdata.dev.control;
using ns.protocol.xdev.sabw.sens3;

namespace garsator.app.elsalin.Pages.Control.Sens3
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sens3ManagePage : ContentPage
    {
        #region Var
        /// <summary>
        /// Device whose DevInfo supplies the Bluetooth, pairing and sensing-config calls; shared
        /// with the view model.
        /// </summary>
        protected DevViewModel DevVm;
        protected Sens3ManageViewModel Vm;
        /// <summary>
        /// Optional callback, invoked with true only after sensing has been turned off and this
        /// page popped.
        /// </summary>
        protected Action<bool> PopOutAction;
        /// <summary>
        /// Static, so the hidden five-tap counter and its timestamp are shared by every instance of
        /// this page.
        /// </summary>
        static private long LastTapSoftwaveInfoTms = 0;
        static private int SoftwaveInfoTappedCnt = 0;
        #endregion

        #region LifeCycle

        public Sens3ManagePage(DevViewModel devVm, Action<bool> popOutAction = null)
        {
            InitializeComponent();
            DevVm = devVm;
            PopOutAction = popOutAction;
            // The view model is built from the same DevVm, so its Sens3Mod and DevVm point at the
            // same device as this page.
            Vm = new Sens3ManageViewModel(devVm);
            BindingContext = Vm;
            ((Switch)FindByName("swSensOpen")).SetBinding(Switch.IsToggledProperty, nameof(Vm.SensOpen), BindingMode.TwoWay);
            ((Switch)FindByName("swDisarmNoSense")).SetBinding(Switch.IsToggledProperty, nameof(Vm.DisarmNoSense), BindingMode.TwoWay);
            // Subscribing happens last, so a handler never runs before Vm exists.
            AttachAllDevEvents();
        }
        protected void AttachAllDevEvents()
        {
            // DevInfo must implement both IDevBleCtrlMod and ISens3Module. Otherwise the as-cast
            // yields null and the += throws.
            IDevBleCtrlMod blCtrlMod = DevVm.DevInfo as IDevBleCtrlMod;
            blCtrlMod.GetBlePairedTotalRsltEvent += HandleGetBlePairSummaryRsltEvent;
            blCtrlMod.DelBlePairRsltEvent += HandleDelBlePairRsltEvent;
            blCtrlMod.BlePairSummaryUpdateEvent += HandleBlePairSummaryUpdateEvent;

            ISens3Module sens3Mod = DevVm.DevInfo as ISens3Module;
            sens3Mod.DevCtrlSens3CfgUpdateEvent += HandleDevCtrlSens3CfgUpdateEvent;
        }

        /// <summary>
        /// Must remove exactly the handlers AttachAllDevEvents added, or the device keeps referring
        /// to this page after it closes.
        /// </summary>
        protected void DetachAllDevEvents()
        {
            IDevBleCtrlMod blCtrlMod = DevVm.DevInfo as IDevBleCtrlMod;
            blCtrlMod.GetBlePairedTotalRsltEvent -= HandleGetBlePairSummaryRsltEvent;
            blCtrlMod.DelBlePairRsltEvent -= HandleDelBlePairRsltEvent;
            blCtrlMod.BlePairSummaryUpdateEvent -= HandleBlePairSummaryUpdateEvent;

            ISens3Module sens3Mod = DevVm.DevInfo as ISens3Module;
            sens3Mod.DevCtrlSens3CfgUpdateEvent -= HandleDevCtrlSens3CfgUpdateEvent;
        }

        protected void HandleGetBlePairSummaryRsltEvent(object sender, GetBtPairedSummaryRsltArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        protected void HandleDelBlePairRsltEvent(object sender, DelBtPairRsltArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

            });
        }

        /// <summary>
        /// Device events can arrive off the UI thread, so the view model, which drives bound
        /// controls, is only updated inside BeginInvokeOnMainThread.
        /// </summary>
        protected void HandleBlePairSummaryUpdateEvent(object sender, DevBtPairSummaryArgrs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Vm.UpdateBlePairSummary(e.Summary);
            });
        }

        protected void HandleDevCtrlSens3CfgUpdateEvent(object sender, DevCtrlSens3CfgArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Vm.UpdateFromSens3Cfg(e.Cfg);
            });
        }

        /// <summary>
        /// Hidden gesture that reveals advanced settings. Five taps, each within 600 ms of the one
        /// before, are needed. With taps at 0, 300 and 700 ms the count goes 1, 2, 3, because 700 ≤
        /// 300+600. A tap at 1400 is more than 700+600 = 1300 and resets the count to 1.
        /// </summary>
        protected void onSoftwareInfoTapped(object sender, EventArgs e)
        {
            long nowInMs = TimeHelper.GetNowTimeStampInMs();
            if (nowInMs > LastTapSoftwaveInfoTms + 600)
            {
                SoftwaveInfoTappedCnt = 1;
            }
            else
            {
                SoftwaveInfoTappedCnt += 1;
            }
            LastTapSoftwaveInfoTms = nowInMs;
            
            // Reaching five taps only unlocks advanced settings when Bluetooth is working and
            // sensing is on. If not, the count is kept, so the next quick tap tries again.
            if (SoftwaveInfoTappedCnt >= 5)
            {
                if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
                {
                    UiUtil.Toast("未连接设备蓝牙");
                    return;
                }
                if (!Vm.SensOpen)
                {
                    UiUtil.Toast("未开启自动感应");
                    return;
                }
                SoftwaveInfoTappedCnt = 0;
                UiUtil.Toast("高级设置已打开");
                Vm.ShowAdvanceConfig = true;
            }
        }

        /// <summary>
        /// Opens the paired-devices page only once the pair summary has loaded and reports at least
        /// one pairing.
        /// </summary>
        protected void onSlPairedTotalTapped(object sender, EventArgs e)
        {
            if (null == Vm.BlePairSummary)
            {
                UiUtil.Toast("设备感应蓝牙配对信息未加载");
                return;
            }
            if (0 == Vm.BlePairSummary.Paired)
            {
                UiUtil.Toast("设备感应蓝牙配对数为0");
                return;
            }
            Navigation.PushModalAsync(new Sens3PairedTotalPage(Vm));
        }

        protected void onSwSensOpenToggled(object sender, ToggledEventArgs e)
        {
            Vm.SensOpen = Vm.SensOpen;
        }

        /// <summary>
        /// Turning sensing off first needs a working connection and a loaded config. If the device
        /// is not paired with this phone, the user is offered the pairing page instead.
        /// </summary>
        protected async void onSwSensSlTapped(object semder, EventArgs e)
        {
            Error err = await CheckBleNetAndLoadConfigAsync();
            if (!err.IsSuccess())
            {
                return;
            }

            // A null DevPaired counts as not paired, because GetValueOrDefault turns it into
            // false.
            if (false == Vm.DevPaired.GetValueOrDefault())
            {
                UiUtil.Confirm("设备的感应蓝牙与手机还没有配对，去配对？", "去配对", "取消", async y =>
                {
                    if (y)
                    {
                        await Navigation.PushModalAsync(new Sens3BlePairPage(DevVm));
                    }
                });
                return;
            }
            bool confirm = await UiUtil.WaitConfirmAsync("关闭感应需要取消设备感应蓝牙与本机的配对，确定关闭感应吗？", "确定关闭", "返回");
            if (!confirm)
            {
                return;
            }
            // Asks the device to delete its app-type pairing. Only a failure to send is checked;
            // no reply is awaited.
            if (false == Vm.DevVm.DevInfo.SendDelBlePairReq(Vm.DevVm.DevInfo.Seq, ns.protocol.xdev.common.bt.DevDelBtPairType.PriTypeApp).IsSuccess())
            {
                UiUtil.Toast("发送取消配对命令失败");
                return;
            }
            UiUtil.ShowLoading("关闭中...");
            // A fixed 3-second wait stands in for a confirmation from the device.
            await Task.Delay(3000);
            UiUtil.HideLoading();
            // Only the wording differs by platform: the iOS text asks the user to go on to the
            // Bluetooth screen, while the other text assumes the Bluetooth settings open directly.
            if (Device.iOS == Device.RuntimePlatform)
            {
                await UiUtil.AlertAsync("取消配对", $"即将打开设置界面，请自行前往蓝牙设置界面，并在该界面取消与蓝牙 {Vm.GapName} 的配对", "去取消配对", () => { });
            }
            else
            {
                await UiUtil.AlertAsync("取消配对", $"即将打开蓝牙设置界面，请在该界面取消与蓝牙 {Vm.GapName} 的配对", "去取消配对", () => { });
            }
            DependencyService.Get<IPlatformService>().OpenBtSetting();
            await UiUtil.AlertAsync("取消配对", $"如果您未清理本机与 {Vm.GapName} 的配对，可自行前往蓝牙设置界面取消", "返回", () => { });
            // Events are detached before popping, and the caller is told through PopOutAction that
            // sensing was closed.
            DetachAllDevEvents();
            await Navigation.PopModalAsync();
            if (null != PopOutAction)
            {
                PopOutAction(true);
            }
        }

        protected void onRestoreRssiClicked(object sender, EventArgs e)
        {
            Vm.RestoreRssi();
        }


        protected void onSens3CloseActDescTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Sens3CloseActPage(Vm));
        }

        protected void onSens3AwayActDescTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Sens3AwayActPage(Vm));
        }

        protected void onRestoreSens3ExitOksSndTmsBtnClicked(object sender, EventArgs e)
        {
            Vm.RestoreExitOksSndCnt();
        }

        protected void onSwDisarmNoSensToggled(object sender, ToggledEventArgs e)
        {
        }

        /// <summary>
        /// Tapping the row flips the flag, and the switch follows through its two-way binding set
        /// in the constructor.
        /// </summary>
        protected void onSwDisarmNoSensSlTapped(object sender, EventArgs e)
        {
            Vm.DisarmNoSense = !Vm.DisarmNoSense;
        }

        protected void onRestoreVbrtSensLvlClicked(object sender, EventArgs e)
        {
            Vm.RestoreVbrtSensLvl();
        }

        protected void onRestoreWhlMvSensLvlClicked(object sender, EventArgs e)
        {
            Vm.RestoreWhlMvSensLvl();
        }

        protected void onRestoreSensStopSensLvlClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared by the on-screen back button and the hardware back button. If no config has
        /// loaded yet, there is nothing to save and the page just closes. Otherwise
        /// Sens3Config.Equals compares the edited config with the one last received. A difference
        /// prompts to save. If the user chooses to save and validation or sending fails, the page
        /// stays open.
        /// </summary>
        protected void PreBackProccess()
        {
            if (Vm.Sens3Cfg == null)
            {
                DetachAllDevEvents();
                Navigation.PopModalAsync();
                return;
            }
            Sens3Config newCfg = Vm.GetConfig();
            if (false == newCfg.Equals(Vm.Sens3Cfg))
            {
                UiUtil.Confirm("是否保存自动感应配置?", "保存", "取消", y =>
                {
                    if (false == y)
                    {
                        DetachAllDevEvents();
                        Navigation.PopModalAsync();
                        return;
                    }
                    if (false == CheckAndAdjustSomeSens3Config(newCfg)) { return; }
                    DevSaBwSens3Cfg devCfg = Sens3ConfigRule.ConvertToDevSaBwSens3Cfg(newCfg);
                    if (false == DevVm.DevInfo.SendSetSens3CfgReq(devCfg).IsSuccess())
                    {
                        UiUtil.Toast("保存失败");
                        return;
                    }
                    DetachAllDevEvents();
                    Navigation.PopModalAsync();
                });
                return;
            }
            DetachAllDevEvents();
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Checks cfg against the module's limits and corrects it in place; callers then convert
        /// this same object. A false return means a toast was shown and nothing should be sent. An
        /// unsupported close action, an illegal RSSI threshold, or an illegal sensitivity in
        /// advanced mode returns false. Other out-of-range values are replaced with the item's
        /// Default, some with a toast and the window sizes silently.
        /// </summary>
        protected bool CheckAndAdjustSomeSens3Config(Sens3Config cfg)
        {
            ISens3Module sens3Mod = Vm.Sens3Mod;
            if (false == sens3Mod.GetSupportCloseAct().Where(act => act == cfg.CloseAct).Take(1).Any())
            {
                UiUtil.Toast("靠近感应动作配置错误");
                return false;
            }
            // The close action settles two dependent flags. OksOSKFire sets WhlStill 0 and
            // NotChkVbrt 1; every other action sets WhlStill 1 and NotChkVbrt 0.
            if ((byte)DevSaBwSens3CloseAct.OksOSKFire == cfg.CloseAct)
            {
                cfg.WhlStill = 0;
                cfg.NotChkVbrt = 1;
            }
            else
            {
                cfg.WhlStill = 1;
                cfg.NotChkVbrt = 0;
            }
            // Without advanced settings the user could not have set these levels, so bad values
            // are replaced with defaults instead of rejecting the save.
            if (false == Vm.ShowAdvanceConfig)
            {
                if (!sens3Mod.VbrtSensLvlItem.IsLegal(cfg.VbrtSensLvl))
                {
                    UiUtil.Toast("振动灵敏度设为默认值");
                    cfg.VbrtSensLvl = sens3Mod.VbrtSensLvlItem.Default;
                }
                if (!sens3Mod.WhlMvSensLvlItem.IsLegal(cfg.WhlMvSensLvl))
                {
                    UiUtil.Toast("轮动灵敏度设为默认值");
                    cfg.WhlMvSensLvl = sens3Mod.WhlMvSensLvlItem.Default;
                }
            }
            else
            {
                if (!sens3Mod.VbrtSensLvlItem.IsLegal(cfg.VbrtSensLvl))
                {
                    UiUtil.Toast("振动灵敏度配置错误");
                    return false;
                }
                if (!sens3Mod.WhlMvSensLvlItem.IsLegal(cfg.WhlMvSensLvl))
                {
                    UiUtil.Toast("轮动灵敏度配置错误");
                    return false;
                }
            }
            if (!sens3Mod.CheckStopTmoSecItem.IsLegal(cfg.CheckStopTmoSec))
            {
                UiUtil.Toast("检测停车时长设为默认值");
                cfg.CheckStopTmoSec = sens3Mod.CheckStopTmoSecItem.Default;
            }
            if (!sens3Mod.RssiThItem.IsLegal(cfg.StartAvgRssi))
            {
                UiUtil.Toast("感应距离设置错误");
                return false;
            }
            if (!sens3Mod.StartAvgWndMsItem.IsLegal(cfg.StartAvgWndMs))
            {
                cfg.StartAvgWndMs = sens3Mod.StartAvgWndMsItem.Default;
            }
            if (!sens3Mod.StartTailWndMsItem.IsLegal(cfg.StartTailWndMs))
            {
                cfg.StartTailWndMs = sens3Mod.StartTailWndMsItem.Default;
            }
            // Keeps StopAvgRssi a fixed hysteresis below StartAvgRssi. For example, with
            // StartAvgRssi -60 and StartStopHys 5, StopAvgRssi becomes -65.
            if (sens3Mod.StartStopHys != (cfg.StartAvgRssi - cfg.StopAvgRssi))
            {
                //ui中不会更新StopAvgRssi，这里校正.
                //Warning: 发生异常强转
                cfg.StopAvgRssi = Convert.ToSByte(cfg.StartAvgRssi - sens3Mod.StartStopHys);
            }
            if (!sens3Mod.StopAvgWndMsItem.IsLegal(cfg.StopAvgWndMs))
            {
                cfg.StopAvgWndMs = sens3Mod.StopAvgWndMsItem.Default;
            }
            if (!sens3Mod.StopTailWndMsItem.IsLegal(cfg.StopTailWndMs))
            {
                cfg.StopTailWndMs = sens3Mod.StopTailWndMsItem.Default;
            }
            if (!sens3Mod.ExitOksSndTmsItem.IsLegal(cfg.ExitOksSndCnt))
            {
                cfg.ExitOksSndCnt = sens3Mod.ExitOksSndTmsItem.Default;
            }
            return true;
        }

        /// <summary>
        /// The config is validated before connecting, so an invalid config never triggers a
        /// reconnect wait.
        /// </summary>
        protected async void onBtnSaveClicked(object sender, EventArgs e)
        {
            try
            {
                Sens3Config cfg = Vm.GetConfig();
                if (!CheckAndAdjustSomeSens3Config(cfg)) { return; }
                // A stopped or failed connection is restarted here. The wait is up to 10 s, and
                // the state is then re-checked directly instead of using the wait's return value.
                if (XDevBleNetworkState.Stop == DevVm.DevInfo.BleNetworkState ||
                    XDevBleNetworkState.NetworkError == DevVm.DevInfo.BleNetworkState)
                {
                    DevVm.DevInfo.StartBleConnect();
                    UiUtil.ShowLoading("正在连接...");
                    await WaitBleNetWorkToWorkStateAysnc(DevVm.DevInfo, 10000);
                    UiUtil.HideLoading();
                    if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
                    {
                        UiUtil.Toast("连接超时");
                        return;
                    }
                }
                // Clears any earlier indicator so the save message replaces it.
                UiUtil.HideLoading();
                UiUtil.ShowLoading("保存参数...");
                DevSaBwSens3Cfg devCfg = Sens3ConfigRule.ConvertToDevSaBwSens3Cfg(cfg);
                Error err = DevVm.DevInfo.SendSetSens3CfgReq(devCfg);
                if (!err.IsSuccess())
                {
                    UiUtil.Toast($"错误失败，错误码：{err.No}");
                    return;
                }
                // The save is reported as done after a fixed 3 s delay. It does not wait for an
                // answer from the device.
                await Task.Delay(3000);
                UiUtil.HideLoading();
                UiUtil.Toast("参数已保存");
                return;
            }
            catch (System.Exception)
            {
                UiUtil.Toast("发生异常，请返回后重新操作");
                return;
            }
            finally
            {
                // Runs on every return and after any exception, so the loading indicator never
                // stays up.
                UiUtil.HideLoading();
            }
        }

        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            PreBackProccess();
        }

        /// <summary>
        /// Returning true stops the system from popping the page itself; PreBackProccess decides
        /// whether and when to close.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            PreBackProccess();
            return true;
        }
        #endregion

        #region Helper
        /// <summary>
        /// Polls every 200 ms until both the sensing config and the pair summary are present. The
        /// timeout is checked only after each delay, so with tmoMs 3000 it can run about 3.2 s. On
        /// timeout err.No is set to -1; otherwise the fresh Error is returned unchanged.
        /// </summary>
        protected async Task<Error> WaitSens3CfgAndBleSummaryAsync(ISens3Module sens3Mod, IDevBleCtrlMod bleCtrlMod, int tmoMs)
        {
            Error err = new Error();
            long startTms = TimeHelper.GetNowTimeStampInMs();
            while (sens3Mod.Sens3Cfg == null || bleCtrlMod.BlePairSummary == null)
            {
                await Task.Delay(200);
                if (TimeHelper.GetNowTimeStampInMs() > (startTms + tmoMs))
                {
                    err.No = -1;
                    break;
                }
            }
            return err;
        }

        /// <summary>
        /// Polls every 200 ms until the state is Work or tmoMs has passed. The loop reads
        /// DevVm.DevInfo while the result reads dev; both callers pass DevVm.DevInfo. It returns a
        /// fresh Error on success and error -44184 on timeout.
        /// </summary>
        protected async Task<Error> WaitBleNetWorkToWorkStateAysnc(XDevBasic dev, int tmoMs)
        {
            long startTms = TimeHelper.GetNowTimeStampInMs();
            while(XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                await Task.Delay(200);
                if (TimeHelper.GetNowTimeStampInMs() > (startTms + tmoMs))
                {
                    break;
                }
            }
            return XDevBleNetworkState.Work == dev.BleNetworkState ? new Error() : new Error(-44184);
        }

        /// <summary>
        /// Makes sure Bluetooth is working and the config and pair summary are loaded. A reconnect
        /// timeout returns -44184, a fetch timeout the -1 from WaitSens3CfgAndBleSummaryAsync, and
        /// any exception -999.
        /// </summary>
        protected async Task<Error> CheckBleNetAndLoadConfigAsync()
        {
            Error err = new Error();           
            try
            {
                bool bleNwReconnect = false;
                if (XDevBleNetworkState.Stop == DevVm.DevInfo.BleNetworkState ||
                    XDevBleNetworkState.NetworkError == DevVm.DevInfo.BleNetworkState)
                {
                    bleNwReconnect = true;
                    DevVm.DevInfo.StartBleConnect();
                    UiUtil.ShowLoading("正在连接...");
                    await WaitBleNetWorkToWorkStateAysnc(DevVm.DevInfo, 10000);
                    UiUtil.HideLoading();
                    if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
                    {
                        err.No = -44184;
                        UiUtil.Toast("连接超时");
                        return err;
                    }
                }

                UiUtil.ShowLoading("获取配置数据...");
                ISens3Module sens3Mod = DevVm.DevInfo as ISens3Module;
                IDevBleCtrlMod bleCtrlMod = DevVm.DevInfo as IDevBleCtrlMod;
                // After a reconnect the device may send the data on its own, so the code first
                // waits up to 3 s and ignores the result. Only what is still missing afterwards
                // triggers explicit requests.
                if (bleNwReconnect)
                {
                    await WaitSens3CfgAndBleSummaryAsync(sens3Mod, bleCtrlMod, 3000);
                }
                bool tiggerGetSens3Cfg = false;
                if (null == sens3Mod.Sens3Cfg || bleCtrlMod.BlePairSummary == null)
                {
                    tiggerGetSens3Cfg = true;
                    // Both requests are sent even if only one value is missing, then up to 5 s is
                    // allowed for both to arrive.
                    DevVm.DevInfo.SendGetBlePairSummaryReq();
                    DevVm.DevInfo.SendGetSens3CfgReq();
                    err = await WaitSens3CfgAndBleSummaryAsync(sens3Mod, bleCtrlMod, 5000);
                    if (!err.IsSuccess())
                    {
                        UiUtil.Toast("获取配置数据失败");
                        return err;
                    }
                }
                UiUtil.HideLoading();
                // A success toast appears only when something was actually reconnected or fetched,
                // so opening a page that already has its data stays quiet.
                if (bleNwReconnect || tiggerGetSens3Cfg)
                {
                    UiUtil.Toast("获取配置数据成功");
                }
            }
            catch (Exception)
            {
                err.No = -999;
                UiUtil.Toast("发生异常");
                return err;
            }
            finally
            {
                UiUtil.HideLoading();
            }
            return err;
        }
        #endregion

        #region 覆盖事件

        // return value, check https://docs.microsoft.com/en-us/xamarin/xamarin-forms/app-fundamentals/page-lifecycle#pageappearing
        protected async override void OnAppearing()
        {
            // Loading runs on every appearance, including a return from the pairing or detail
            // pages, so data changed there is picked up.
            base.OnAppearing();

            //check connected state
            //attention : await will not block!
            await CheckBleNetAndLoadConfigAsync();
        }

        #endregion
    }
}
