/*
 * Binds the view to the device view model that ViewModelContext currently reports, and rebinds
 * whenever the system config raises its concern-changed event, moving the FId-update subscription
 * from the old device to the new one. A repeating three-second timer asks the bound device for a
 * SendGetDnmc_V3_Req reply once its BLE network is Work and login is at least three seconds old.
 * Image buttons shrink and brighten on press, then restore on release and send a key command
 * through SendKeyCommand. SendKeyCommand starts the connector instead of sending when the
 * connector is stopped, or errored with no automatic restart, and sends only in Work. Other
 * handlers toggle the connector, open property and sensing pages, and restart the connector when
 * the bound device's FId info changes.
 */
using ns.tellania.xdevdata.fid;
using ns.lib.common;
using ns.protocol.xdev.sabw;
using System;
using System.Threading.Tasks;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.Control.SensLock;
using garsator.app.elsalin.Data.Dev.DevMod.Bat;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Pages.Control.Sens3;
using garsator.app.elsalin.Pages.Control.SensLock;
using garsator.app.elsalin.Pages.Property;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garsator.app.elsalin.Pages.Control
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlView : ContentView
    {
        /// <summary>
        /// Set to true in the constructor.
        /// </summary>
        protected bool FirstRun;
        /// <summary>
        /// Millisecond timestamps of the last press and release of the start image button; their
        /// difference decides between the short-press and long-press commands.
        /// </summary>
        protected long BtnOksPressedTms;
        protected long BtnOksReleasedTms;
        /// <summary>
        /// Millisecond timestamp of the last voltage request; it starts at 0, so the first eligible
        /// timer tick always passes the throttle.
        /// </summary>
        protected long LastGetVoltageTms;
        /// <summary>
        /// Resolved from DependencyService and may be null, which is why every log call uses the
        /// null-conditional operator.
        /// </summary>
        protected IMyLog Logger;

        public ControlView()
        {
            InitializeComponent();

            Logger = DependencyService.Get<IMyLog>();

            this.FirstRun = true;
            DataContext.Instance.SystemConfigManage.ConcernDeviceChangedEvent += this.HandleConcernDevVmChangedEvent;
            // This may be null when no device is concerned; every handler below checks
            // BindingContext for a DevViewModel before using it.
            var conDev = ViewModelContext.Instance.GetCurrConcertDeviceVm();
            this.BindingContext = conDev;
            if (conDev != null)
            {
                conDev.DevInfo.DevFIdInfoUpdateEvent += this.HandleDevFIdUpdateEvent;
            }

            // The callback runs every 3 s and returning true keeps the timer alive; because
            // TimingGetVoltage also requires 3000 ms since the last send, a tick arriving at 2999
            // ms is skipped and the next request waits for the following tick.
            Device.StartTimer(new TimeSpan(0, 0, 3), () => {
                this.TimingGetVoltage();
                return true;
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                // Android only: waits 3 s on a pool thread, then runs the permission check on the
                // main thread; a refused check only shows a toast.
                _ = Task.Run(() => {
                    Task.Delay(3000).Wait();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool granted = await PermissionAndStatusCheck.CheckBeforeStartBleConnector();
                        if (granted == false)
                        {
                            UiUtil.Toast("未授予运行所需的全部权限");
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Each guard returns silently apart from a log line, so a tick does nothing until a
        /// battery-capable device is bound, connected, logged in and outside the throttle window.
        /// </summary>
        protected void TimingGetVoltage()
        {
            if (!(this.BindingContext is DevViewModel devVm))
            {
                this.Logger?.Warn("no concern device");
                return;
            }

            if (!(devVm.DevInfo is IBatMod dev))
            {
                this.Logger?.Warn("device not surpport sam vol");
                return;
            }

            long nowTms = TimeHelper.GetNowTimeStampInMs();
            if (nowTms < this.LastGetVoltageTms + 3 * 1000)
            {
                return;
            }

            if (devVm.DevInfo.BleNetworkState != XDevBleNetworkState.Work)
            {
                this.Logger?.Warn($"device ble network state={devVm.DevInfo.BleNetworkState}, can not get vol");
                return;
            }

            // Gives the device 3 s after login before polling; with LoginedTms = 10000, ticks
            // before 13000 return here.
            if (nowTms < devVm.DevInfo.LoginedTms + 3 * 1000)
            {
                this.Logger?.Debug($"logined@{devVm.DevInfo.LoginedTms} < 3000, cao not get vol");
                return;
            }

            devVm.DevInfo.SendGetDnmc_V3_Req();
            // Stamped after the send, so the next request needs 3000 ms from this moment.
            this.LastGetVoltageTms = TimeHelper.GetNowTimeStampInMs();
        }

        protected void HandleConcernDevVmChangedEvent(object sender, string concernGId)
        {
            // Unsubscribes the previously bound device first, so its FId updates stop reaching
            // this view after the switch.
            var backDev = this.BindingContext as DevViewModel;
            if (backDev!=null)
            {
                backDev.DevInfo.DevFIdInfoUpdateEvent -= this.HandleDevFIdUpdateEvent;
            }

            var conDev = ViewModelContext.Instance.GetCurrConcertDeviceVm();
            this.BindingContext = conDev;

            if (conDev !=null)
            {
                conDev.DevInfo.DevFIdInfoUpdateEvent += this.HandleDevFIdUpdateEvent;
                // Same startable rule used throughout: Stop, or NetworkError when the connector
                // will not restart by itself; a newly concerned device in that state is started at
                // once.
                if ((conDev.DevInfo.BleNetworkState == XDevBleNetworkState.Stop) 
                    || ((!conDev.DevInfo.IsBleConnectorRestartAuto) && XDevBleNetworkState.NetworkError == conDev.DevInfo.BleNetworkState))
                {
                    conDev.DevInfo.StartBleConnect();
                }
            }
        }

        /// <summary>
        /// async void because it is an event handler; it restarts the connector only for updates
        /// whose DevGId matches the bound device's GId, ignoring case.
        /// </summary>
        protected async void HandleDevFIdUpdateEvent(object sender, XDevFId dFId)
        {
            DevViewModel vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                Logger?.Error($"HandleDevFIdUpdateEvent but concern dev null");
                return;
            }

            if (dFId == null)
            {
                Logger?.Error($"HandleDevFIdUpdateEvent dFId=null");
                return;
            }

            if (!dFId.DevGId.Equals(vm.DevInfo.GId, StringComparison.OrdinalIgnoreCase))
            {
                Logger?.Error($"HandleDevFIdUpdateEvent but devGId:{dFId.DevGId}!={vm.GId}(convern dev)");
                return;
            }

            Logger?.Debug($"HandleDevFIdUpdateEvent, restart connector");

            // Stop, a 100 ms pause, then start, so the connector comes back up after each matching
            // FId update.
            vm.DevInfo.StopBleConnector();
            await Task.Delay(100);
            vm.DevInfo.StartBleConnect();
        }

        protected void SendKeyCommand(DevSaBwAppKeyDef key, byte param)
        {
            if (!(this.BindingContext is DevViewModel vm))
            {
                UiUtil.Toast(XResource.NoControlDevice??"");
                return;
            }

            // The state is read once so the startable check and the Work check below see the same
            // value.
            var bleNetwrorkState = vm.DevInfo.BleNetworkState;
            if ((XDevBleNetworkState.Stop == bleNetwrorkState) || 
                (!vm.DevInfo.IsBleConnectorRestartAuto && XDevBleNetworkState.NetworkError == bleNetwrorkState))
            {
                // A startable connector is started and the command is dropped, so the user must
                // press again once the connection reaches Work.
                vm.DevInfo.StartBleConnect();
                UiUtil.Toast($"{XResource.StartConnector},{XResource.PlsWaitMinute}");
                return;
            }

            // Any other non-Work state, such as a connection in progress, only shows a toast.
            if (XDevBleNetworkState.Work != bleNetwrorkState)
            {
                UiUtil.Toast($"{XResource.DevNotReady},{XResource.PlsWaitMinute}");
                return;
            }

            if (!vm.DevInfo.SendAppKey(key, param).IsSuccess())
            {
                UiUtil.Toast(XResource.SendCmFailed??"");
                return;
            }

            // Vibration happens only after SendAppKey reports success.
            VibrateUtil.VibrateEn();
        }

        /// <summary>
        /// This button toggles as its text says: it stops the connector while one is active, and
        /// from Stop (or NetworkError without automatic restart) it checks permissions and starts.
        /// </summary>
        protected async void onStartConnectorBtnClicked(object sender, EventArgs e)
        {
            var vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                return;
            }

            // The inverse of the startable rule: any active or auto-restarting state makes this
            // tap a stop.
            if (vm.DevInfo.BleNetworkState!= XDevBleNetworkState.Stop
                && !(XDevBleNetworkState.NetworkError == vm.DevInfo.BleNetworkState && !vm.DevInfo.IsBleConnectorRestartAuto))
            {
                vm.DevInfo.StopBleConnector();
                return;
            }

            // A refused permission check shows a toast but the start still proceeds.
            bool permisionStatus = await PermissionAndStatusCheck.CheckBeforeStartBleConnector();
            if (permisionStatus == false)
            {
                UiUtil.Toast("未授予运行所需的全部权限");
            }

            // On iOS the location when-in-use permission is also requested before starting.
            if ("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                await PermissionUtils.GetLocationAsync();
                await PermissionUtils.CheckPermissions(new Plugin.Permissions.LocationWhenInUsePermission(), $"授予App访问位置信息权限以使用蓝牙功能");
            }
            vm.DevInfo.StartBleConnect();

            var btn = sender as Button;

            // The sender button stays disabled for 6 s after a start, blocking repeated starts
            // during that time.
            Device.BeginInvokeOnMainThread(() => {
                btn.IsEnabled = false;
            });

            await Task.Delay(6 * 1000);

            Device.BeginInvokeOnMainThread(() => {
                btn.IsEnabled = true;
            });
        }

        protected async void onDevCtrlSetBtnClicked(object sender, EventArgs e)
        {
            DevViewModel vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                UiUtil.Toast(XResource.NoControlDevice??"");
                return;
            }

            // B2100 devices open the Sens3 page unless the device came from a share, in which case
            // an alert is shown; B1100 devices open the SensLock page only if the module reports
            // support; other view model types do nothing.
            if (vm is B2100ViewModel b2100Vm)
            {
                if (vm.DevInfo.IsFromDevShare)
                {
                    await UiUtil.AlertAsync("无权限", $"您无权配置自动感应，因为您是通过共享方式获取该车辆", "确定", () => { });
                    return;
                }
                // The callback receives a flag; only when it is true does SetToFront run to check
                // permissions and start the connector.
                await this.Navigation.PushModalAsync(new Sens3.Sens3ManagePage(vm, (conn) => {
                    if (!conn) {
                        return;
                    }
                    this.SetToFront();
                }));
            } else if (vm is B1100ViewModel b1100Vm)
            {
                if (!(vm.DevInfo as ISensLockModule).SupportSensLock())
                {
                    return;
                }
                await this.Navigation.PushModalAsync(new Control.SensLock.SensLockSetPage(vm));
            }
        }

        /// <summary>
        /// Called after the Sens3 page reports true; it repeats the permission check and starts the
        /// connector if the startable rule holds.
        /// </summary>
        public async void SetToFront()
        {
            DevViewModel devVm = this.BindingContext as DevViewModel;
            if (devVm == null)
            {
                return;
            }

            bool permisionStatus = await PermissionAndStatusCheck.CheckBeforeStartBleConnector();
            if (permisionStatus == false)
            {
                UiUtil.Toast("未授予运行所需的全部权限" );
            }

            if ("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                await PermissionUtils.GetLocationAsync();
                // Unlike the connector button, this path asks iOS for the always-on location
                // permission.
                await PermissionUtils.CheckPermissions(new Plugin.Permissions.LocationAlwaysPermission(), $"授予App 始终 访问位置信息权限才可以使用蓝牙感应功能");
            }

            bool doStart = false;
            if (XDevBleNetworkState.Stop == devVm.DevInfo.BleNetworkState)
            {
                doStart = true;
            }
            else if (XDevBleNetworkState.NetworkError == devVm.DevInfo.BleNetworkState &&
              !devVm.DevInfo.IsBleConnectorRestartAuto)
            {
                doStart = true;
            }

            if (doStart)
            {
                devVm.DevInfo.StartBleConnect();
            }
        }

        protected void onConfigImgBtnPressed(object sender, EventArgs e)
        {
            // Pressed look: background and icon both scale to 0.95 and the icon becomes fully
            // opaque; the element names must match the XAML.
            var bg = FindByName("configImgBtnBg") as ImageButton;
            bg.Scale = 0.95;
            var btn = FindByName("configImgBtn") as ImageButton;
            btn.Scale = 0.95;
            btn.Opacity = 1;
        }

        protected async void onConfigImgBtnReleased(object sender, EventArgs e)
        {
            // Release restores scale 1 and opacity 0.7 before acting, so the button returns to
            // normal even when no device is bound.
            var bg = FindByName("configImgBtnBg") as ImageButton;
            bg.Scale = 1;
            var btn = FindByName("configImgBtn") as ImageButton;
            btn.Scale = 1;
            btn.Opacity = 0.7;
            var vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                UiUtil.Toast(XResource.NoControlDevice??"");
                return;
            }
            // Opens the property page modally with the bound view model and the shared device info
            // manager.
            await this.Navigation.PushModalAsync(new SaBwPropertyPage(vm, DataContext.Instance.DevInfoMng));
        }

        protected void onLockImgBtnPressed(object sender, EventArgs e)
        {
            var bg = FindByName("lockImgBtnBg") as ImageButton;
            bg.Scale = 0.95;
            var btn = FindByName("lockImgBtn") as ImageButton;
            btn.Scale = 0.95;
            btn.Opacity = 1; 
        }

        protected void onLockImgBtnReleased(object sender, EventArgs e)
        {
            var bg = FindByName("lockImgBtnBg") as ImageButton;
            bg.Scale = 1;
            var btn = FindByName("lockImgBtn") as ImageButton;
            btn.Scale = 1;
            btn.Opacity = 0.7;
            var vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                UiUtil.Toast(XResource.NoControlDevice??"");
                return;
            }

            // The toast appears before SendKeyCommand runs, so a second toast from it may follow
            // if the connector is not ready.
            UiUtil.Toast("发送布防(锁车)命令...");
            SendKeyCommand(DevSaBwAppKeyDef.Lock, 0);
        }

        protected void onCallImgBtnPressed(object sender, EventArgs e)
        {
            var bg = FindByName("callImgBtnBg") as ImageButton;
            bg.Scale = 0.95;
            var btn = FindByName("callImgBtn") as ImageButton;
            btn.Scale = 0.95;
            btn.Opacity = 1;
        }

        protected void onCallImgBtnReleased(object sender, EventArgs e)
        {
            var bg = FindByName("callImgBtnBg") as ImageButton;
            bg.Scale = 1;
            var btn = FindByName("callImgBtn") as ImageButton;
            btn.Scale = 1;
            btn.Opacity = 0.7;
            var vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                UiUtil.Toast(XResource.NoControlDevice??"");
                return;
            }

            UiUtil.Toast("发送寻车命令...");
            SendKeyCommand(DevSaBwAppKeyDef.Voice, 0);
        }

        protected void onUnlockImgBtnPressed(object sender, EventArgs e)
        {
            var bg = FindByName("unlockImgBtnBg") as ImageButton;
            bg.Scale = 0.95;
            var btn = FindByName("unlockImgBtn") as ImageButton;
            btn.Scale = 0.95;
            btn.Opacity = 1;
        }

        protected void onUnlockImgBtnReleased(object sender, EventArgs e)
        {
            var bg = FindByName("unlockImgBtnBg") as ImageButton;
            bg.Scale = 1;
            var btn = FindByName("unlockImgBtn") as ImageButton;
            btn.Scale = 1;
            btn.Opacity = 0.7;
            var vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                UiUtil.Toast(XResource.NoControlDevice??"");
                return;
            }

            UiUtil.Toast("发送撤防(解锁)命令...");
            SendKeyCommand(DevSaBwAppKeyDef.Unlock, 0);
        }
        protected void onStartImgBtnPressed(object sender, EventArgs e)
        {
            var btn = FindByName("startImgBtn") as ImageButton;
            btn.Scale = 0.95;
            btn.Opacity = 1;
            // Records the press time that onStartImgBtnReleased subtracts from the release time.
            BtnOksPressedTms = TimeHelper.GetNowTimeStampInMs();
        }

        protected void onStartImgBtnReleased(object sender, EventArgs e)
        {
            var btn = FindByName("startImgBtn") as ImageButton;
            btn.Scale = 1;
            btn.Opacity = 0.7;

            BtnOksReleasedTms = TimeHelper.GetNowTimeStampInMs();

            var vm = this.BindingContext as DevViewModel;
            if (vm == null)
            {
                UiUtil.Toast(XResource.NoControlDevice??"");
                return;
            }

            if (vm.SupportOpenSaddleLock)
            {
                // Hold duration is clamped to 0 when release is not after press; pressed at 1000
                // and released at 3500 gives 2500, more than 2000, so the saddle lock opens, while
                // release at 2900 gives 1900 and sends OKS; exactly 2000 also sends OKS.
                var btnPressedDur = BtnOksReleasedTms > BtnOksPressedTms ? (BtnOksReleasedTms - BtnOksPressedTms) : 0;
                if (btnPressedDur> 2000)
                {
                    UiUtil.Toast("发送开坐垫锁命令...");
                    SendKeyCommand(DevSaBwAppKeyDef.OpenSaddleLock, 0);
                }
                else
                {
                    // This toast stays up for 4 s.
                    UiUtil.Toast("发送一键启动命令，长按2秒打开坐垫锁...", new TimeSpan(0, 0, 4));
                    SendKeyCommand(DevSaBwAppKeyDef.OKS, 0);
                }
            }
            else
            {
                // Devices without saddle lock support always get OKS, whatever the hold time.
                UiUtil.Toast("发送一键启动命令...");
                SendKeyCommand(DevSaBwAppKeyDef.OKS, 0);
            }
        }

        /// <summary>
        /// Sends OpenSaddleLock without checking SupportOpenSaddleLock.
        /// </summary>
        protected async void onBtnOpenSaddleLockClicked(object sender, EventArgs e)
        {
            UiUtil.Toast("发送开坐垫锁命令...");
            SendKeyCommand(DevSaBwAppKeyDef.OpenSaddleLock, 0);

            var btn = sender as Button;
            // Disabled right away on the calling thread and re-enabled on the main thread 3 s
            // later.
            btn.IsEnabled = false;

            await Task.Delay(3 * 1000);

            Device.BeginInvokeOnMainThread(() => {
                btn.IsEnabled = true;
            });
        }

    }
}
