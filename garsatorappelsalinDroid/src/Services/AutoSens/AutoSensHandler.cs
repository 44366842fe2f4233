/*
 * Runs a worker thread that connects to one BLE device through XDevB1100, reads the device's state
 * report and RSSI history, and sends one of two sens-lock app keys when the inner or outer range
 * detector fires. Each loop pass calls ProcAutoSens, which decides what to send and returns how
 * long to sleep. After that the pass builds a status text and publishes it under
 * AutoSensService.MSG_UPDATE_NOTIFICATION when it has changed. Every attached device event sets
 * the shared AutoResetEvent, which cuts the sleep short. Dispose sets Disposing and signals the
 * same event; the thread then leaves the loop and does all cleanup itself.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Xamarin.Forms;

using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.Control.SensLock;
using garsator.app.elsalin.Droid.Services.AutoSens.Args;
using garsator.app.elsalin.Util;
using garsator.xdev.bt.Beacon;
using garsator.xdev.bt.Beacon.Range.Inner;
using garsator.xdev.bt.Beacon.Range.Outter;
using garsator.xdev.bt.Connector;

using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;
using ns.lib.common;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.dnmc;


namespace garsator.app.elsalin.Droid.Services.AutoSens
{
    public class AutoSensHandler : IDisposable
    {
        protected const int HOUR_IN_MS = 1000 * 60 * 60;
        protected const int MIN_IN_MS = 1000 * 60;

        /// <summary>
        /// Timing values in ms used by ProcAutoSens and the RSSI-rate setters; SendToLockCmdIntMs
        /// works out to 3000.
        /// </summary>
        protected const int SyncSensLockCfgIntMs = 2000;
        protected const int GetDnmc_V2_IntMs = 2000;
        protected const int FastUpdateRssiIntMs = 500;
        protected const int NormalSpeedUpdateRssiIntMs = 2000;
        protected const int SendOksCmdIntMs = 1500;
        protected const int SendToLockCmdIntMs = 1500 * 2;

        protected const string ModName = "[AutoSens]";

        protected IMyLog Logger;

        protected XDev CurrSensDev;

        protected DevCtrlSensLockCfg SLCfg;

        /// <summary>
        /// Time the last state-report request was sent; 0 means none. All three timestamps go back
        /// to 0 whenever the link is not WORKING.
        /// </summary>
        private long LastTiggerGetDnmc_V2_Tms = 0;

        /// <summary>
        /// Times the on and off app keys were last sent; they start the hold-off windows checked in
        /// ProcAutoSens.
        /// </summary>
        private long LastSendOksTms = 0;

        private long LastSendToLockTms = 0;

        /// <summary>
        /// Range detectors built each time the device object is seen in the Null network state,
        /// right after the connection is started. ProcAutoSens reads them only once the link is
        /// WORKING.
        /// </summary>
        private IRangeInner RangeInner;

        private IRangeOutter RangeOutter;

        protected bool Disposing;

        protected bool Disposed;

        /// <summary>
        /// Created signalled, so the first WaitOne in ThreadProc returns at once. Device events and
        /// Dispose set it to end a wait early, and the worker thread disposes it on exit.
        /// </summary>
        protected AutoResetEvent ResetEvent;

        protected Thread WorkThread;
        protected long ThreadStartTms;

        protected long ThreadExitTms;

        /// <summary>
        /// The thread starts as soon as the fields are assigned, so the handler is running once
        /// constructed and keeps running until Dispose.
        /// </summary>
        public AutoSensHandler(IMyLog logger, XDev sensDev, DevCtrlSensLockCfg slSch1Cfg)
        {
            Logger = logger;
            CurrSensDev = sensDev;
            SLCfg = slSch1Cfg;

            Disposing = false;
            Disposed = false;
            ResetEvent = new AutoResetEvent(true);

            WorkThread = new Thread(ThreadProc);
            WorkThread.Start();
        }

        protected void ThreadProc()
        {
            int waitTms = HOUR_IN_MS;

            this.ThreadStartTms = TimeHelper.GetNowTimeStampInMs();
            this.ThreadExitTms = 0;

            XDevB1100 xdInfo = null;

            string lastUpdateDesc = "";

            // Each pass makes sure the device object exists, starts the link if it is in the Null
            // state, gets a wait time, publishes changed status text, then sleeps until the wait
            // ends or an event signals.
            while (Disposing == false && Disposed == false)
            {
                waitTms = HOUR_IN_MS;
                long nowTms = TimeHelper.GetNowTimeStampInMs();

                // Created once per thread and reused; its events are attached here and detached
                // after the loop.
                if (xdInfo is null)
                {
                    xdInfo = new XDevB1100(Logger, CurrSensDev, SLCfg, false);
                    AttachXDevInfoEvents(xdInfo);
                }

                // In the Null state the connection is started and new range detectors are built
                // around the configured RSSI threshold.
                if (XDevBleNetworkState.Null == xdInfo.BleNetworkState)
                {
                    XDevBleConnectorParam connectParam = new XDevBleConnectorParam()
                    {
                        ScanWindowMs = 10000,//10s
                        ScanIntervalMs = 1000,// 1s

                        DiscoveredRssi = -85,
                        UpdateRssiIntMs = SendOksCmdIntMs,

                        ErrorRestart = true,

                    };

                    xdInfo.StartBleConnect();

                    this.RangeInner = new RangeParallelInner(new List<IRangeInner>()
                    {
                        new RangeNPointInner(Logger,(int)this.SLCfg.RssiTh,2,1000,4000),
                        new RangeConnectFastInner(Logger,(int)this.SLCfg.RssiTh, 2000, 5000),
                    });

                    // The leave threshold sits one below the approach threshold, e.g. RssiTh -70
                    // gives -71 for the outer detector.
                    int outterRssiTh = this.SLCfg.RssiTh - 1;
                    this.RangeOutter = new RangeParallelOutter(new List<IRangeOutter>()
                    {
                        new RangeNPointOutter(Logger,outterRssiTh,3,1000,1000 * 4),
                    });
                }

                waitTms = ProcAutoSens(nowTms, xdInfo);

                string desc = GenerateDetailDesc(xdInfo);
                // The text is resent only when it changes (compared ignoring case), so passes that
                // produce the same state send nothing.
                if (desc.Equals(lastUpdateDesc, StringComparison.OrdinalIgnoreCase) == false)
                {
                    lastUpdateDesc = desc;

                    var updNotificationArg = new UpdateNotificationEventArgs()
                    {
                        Title = xdInfo.Name,
                        Content = lastUpdateDesc,
                        Actions = new List<string>(),
                    };

                    // The args travel as a JSON string; AutoSensService subscribes to this message
                    // and rebuilds its foreground notification from it.
                    MessagingCenter.Send<object, string>(this, AutoSensService.MSG_UPDATE_NOTIFICATION, JsonConvert.SerializeObject(updNotificationArg));
                }

                this.ResetEvent.WaitOne(waitTms);
            }

            // Cleanup runs on this thread after Dispose stops the loop. Events are detached before
            // the device object is disposed, and then the wake event is released.
            if (xdInfo is not null)
            {
                this.DettachXDevInfoEvents(xdInfo);
                xdInfo.Dispose();
            }

            this.ResetEvent.Dispose();
            this.ResetEvent = null;

            this.WorkThread = null;
            this.ThreadExitTms = TimeHelper.GetNowTimeStampInMs();
        }

        /// <summary>
        /// Returns how long the loop should sleep in ms. This is HOUR_IN_MS when nothing is timed,
        /// otherwise the time left until the next state request or until a hold-off ends.
        /// </summary>
        protected int ProcAutoSens(long nowTms, XDevB1100 xdInfo)
        {
            int waitTms = HOUR_IN_MS;

            // Outside WORKING nothing is sent. Clearing the timestamps lets a new link request the
            // state report and send keys without waiting out old windows.
            if (XDevBleNetworkState.WORKING != xdInfo.BleNetworkState)
            {
                this.LastTiggerGetDnmc_V2_Tms = 0;
                this.LastSendOksTms = 0;
                this.LastSendToLockTms = 0;

                return waitTms;
            }


            DevSaBwDnmc_V2? dnmc_V2 = xdInfo.DnmcV2;
            // With no state report yet, a request goes out no sooner than 2000 ms after login and
            // at most once per 2000 ms. E.g. with login at 10000, now 11500 waits 500; with now
            // 12500 and the last request at 11000, the wait is 500 more.
            if (dnmc_V2 is null)
            {
                waitTms = GetDnmc_V2_IntMs;
                if (nowTms >= xdInfo.LoginedTms + GetDnmc_V2_IntMs)
                {
                    if (nowTms >= LastTiggerGetDnmc_V2_Tms + GetDnmc_V2_IntMs)
                    {
                        LastTiggerGetDnmc_V2_Tms = nowTms;
                        xdInfo.SendGetDnmc_V2_Req();
                    }
                    else
                    {
                        waitTms = Convert.ToInt32(LastTiggerGetDnmc_V2_Tms + GetDnmc_V2_IntMs - nowTms);
                    }
                }
                else
                {
                    waitTms = Convert.ToInt32(xdInfo.LoginedTms + GetDnmc_V2_IntMs - nowTms);
                }

                return waitTms;
            }

            // Hold-off after a key: 1500 ms after the on key, 3000 ms after the off key. E.g. with
            // the off key sent at 20000 and now 21200, the method returns 1800.
            if (nowTms < (LastSendOksTms + SendOksCmdIntMs))
            {
                waitTms = Convert.ToInt32(LastSendOksTms + SendOksCmdIntMs - nowTms);
                return waitTms;
            }

            if (nowTms < (LastSendToLockTms + SendToLockCmdIntMs))
            {
                waitTms = Convert.ToInt32(LastSendToLockTms + SendToLockCmdIntMs - nowTms);
                return waitTms;
            }

            // Set when a range check ran without firing; RSSI is then sampled every 500 ms so a
            // crossing is seen sooner. Otherwise the rate goes back to 2000 ms.
            bool mayOutter = false;
            // In the ToLocking work state with the lock reported Locked, leaving range sends the
            // off key. In any other work state, coming within range sends the on key. ToLocking
            // with any other lock state sends nothing and keeps the normal rate.
            if (DevSaBwCMD.SensLockCfg_ToLocking == dnmc_V2.Value.WorkState)
            {
                if (DevSaBwDnmcSL.Locked == dnmc_V2.Value.SensLockState)
                {
                    if (this.RangeOutter.IsOutter(xdInfo.RssiPool, nowTms))
                    {
                        xdInfo.SendAppKey(DevSaBwAppKeyDef.KEY_SENSLOCK_CTRL_SENSLOCK_OFF);
                        this.LastSendToLockTms = nowTms;

                        VibrateUtil.Vibrate(500);
                    }
                    else
                    {
                        mayOutter = true;
                    }
                }
            }
            else
            {
                if (this.RangeInner.IsInner(xdInfo.RssiPool, nowTms))
                {

                    xdInfo.SendAppKey(DevSaBwAppKeyDef.KEY_SENSLOCK_CTRL_SENSLOCK_ON);
                    this.LastSendOksTms = nowTms;

                    VibrateUtil.VibrateEn();
                }
                else
                {
                    mayOutter = true;
                }

            }

            if (mayOutter)
            {
                this.SetUpdateRssiFast(xdInfo);
            }
            else
            {
                this.SetUpdateRssiNormal(xdInfo);
            }

            // After a decision waitTms is still HOUR_IN_MS, so the next pass is started by a
            // device event such as an RSSI update.
            return waitTms;
        }

        /// <summary>
        /// Only lowers the interval: above 500 ms it becomes 500, and a smaller value is left as it
        /// is.
        /// </summary>
        protected void SetUpdateRssiFast(XDevBasic xd)
        {
            if (xd.BleConnectUpdateRssiIntMs > FastUpdateRssiIntMs)
            {
                xd.SetBleConnectorUpdateRssiIntMs(FastUpdateRssiIntMs);
            }

        }

        /// <summary>
        /// Only raises the interval: below 2000 ms it becomes 2000, and a larger value is left.
        /// </summary>
        protected void SetUpdateRssiNormal(XDevBasic xd)
        {
            if (xd.BleConnectUpdateRssiIntMs < NormalSpeedUpdateRssiIntMs)
            {
                xd.SetBleConnectorUpdateRssiIntMs(NormalSpeedUpdateRssiIntMs);
            }

        }

        /// <summary>
        /// Builds the status line from the sensing distance for the configured threshold, the BLE
        /// state label, the work-mode label, a lock-state label in ToLocking mode, and the distance
        /// from the newest RSSI sample.
        /// </summary>
        protected string GenerateDetailDesc(XDevB1100 xdInfo)
        {
            StringBuilder strb = new StringBuilder();
            // CalcDistance's result is divided by 100 and shown with one decimal before the metre
            // sign, e.g. 250 gives "2.5".
            string sensDesc = (SensLockConfigRule.CalcDistance(this.SLCfg!.RssiTh) / 100.0).ToString("0.0");
            strb.Append("[感应." + sensDesc + "米]");
            string BleInfo = "";
            if (xdInfo.BleNetworkState == XDevBleNetworkState.Null)
            {
                BleInfo = "未启动";
            }
            else if (XDevBleNetworkState.Init == xdInfo.BleNetworkState)
            {
                BleInfo = "启动";
            }
            else if (XDevBleNetworkState.Scanning == xdInfo.BleNetworkState)
            {
                BleInfo = "正在搜索";
            }
            else if (XDevBleNetworkState.Connecting == xdInfo.BleNetworkState)
            {
                BleInfo = "正在连接";
            }
            else if (XDevBleNetworkState.Connected1 == xdInfo.BleNetworkState)
            {
                BleInfo = "连接1";
            }
            else if (XDevBleNetworkState.Connected2 == xdInfo.BleNetworkState)
            {
                BleInfo = "连接2";
            }
            else if (XDevBleNetworkState.Connected3 == xdInfo.BleNetworkState)
            {
                BleInfo = "连接3";
            }
            else if (XDevBleNetworkState.Ready1 == xdInfo.BleNetworkState)
            {
                BleInfo = "就绪1";
            }
            else if (XDevBleNetworkState.Ready2 == xdInfo.BleNetworkState)
            {
                BleInfo = "就绪2";
            }
            else if (XDevBleNetworkState.WORKING == xdInfo.BleNetworkState)
            {
                BleInfo = "工作中";
            }
            else if (XDevBleNetworkState.NetErr == xdInfo.BleNetworkState)
            {
                BleInfo = "网络错误";
            }
            else
            {
                BleInfo = "网络未知";
            }
            strb.Append("." + BleInfo);
            string workMode = "未知模式";
            // 0xFF remains when there is no state report; unless the value matches one of the
            // listed commands, the unknown-mode label stays.
            byte workState = 0xFF;
            DevSaBwDnmc_V2? dnmcV2 = xdInfo.DnmcV2;

            if (dnmcV2 is not null)
            {
                workState = dnmcV2.Value.WorkState;
            }
            if (DevSaBwCMD.FindCar == workState) { workMode = "寻车"; }
            else if (DevSaBwCMD.Release == workState) { workMode = "撤防"; }
            else if (DevSaBwCMD.Settings == workState) { workMode = "调节灵敏度"; }
            else if (DevSaBwCMD.SensLockCfg_ToLocking == workState) { workMode = "启动"; }
            else if (DevSaBwCMD.Guard == workState) { workMode = "布防"; }
            else if (DevSaBwCMD.Bind == workState) { workMode = "绑定"; }
            strb.Append("." + workMode);
            string lockState = "未知";
            // A lock-state label is appended only in the ToLocking branch; the other two branches
            // add nothing.
            if (xdInfo.DnmcV2Tms == 0)
            {
                lockState = "未知";
            }
            else if (DevSaBwCMD.SensLockCfg_ToLocking != dnmcV2!.Value.WorkState)
            {
                lockState = "未知";
            }
            else
            {
                if (dnmcV2.Value.SensLockState == DevSaBwDnmcSL.Unknown)
                {
                    lockState = "未启动";
                }
                if (DevSaBwDnmcSL.UnLock == dnmcV2.Value.SensLockState)
                {
                    lockState = "运动中";
                }
                else if (DevSaBwDnmcSL.Locked == dnmcV2.Value.SensLockState)
                {
                    lockState = "已停车";
                }
                else if (DevSaBwDnmcSL.Locking == dnmcV2.Value.SensLockState)
                {
                    lockState = "感应锁车";
                }
                strb.Append("." + lockState);
            }

            // Only the newest sample is shown, converted to a distance the same way as the
            // threshold.
            List<XRssiItem> rssiItems = xdInfo.RssiPool.GetLastestItems();
            if (rssiItems.Count > 0)
            {
                var rssiItem = rssiItems.Last();
                long nowTms = TimeHelper.GetNowTimeStampInMs();
                long newTms = nowTms > rssiItem.Tms ? nowTms - rssiItem.Tms : 0;
                string rssiDesc = (SensLockConfigRule.CalcDistance(Convert.ToSByte(rssiItem.Rssi)) / 100.0).ToString("0.0");
                strb.Append("[" + rssiDesc + "米]");
            }

            return strb.ToString();
        }

        /// <summary>
        /// Every handler added here is removed in DettachXDevInfoEvents; the two lists must stay in
        /// step.
        /// </summary>
        protected void AttachXDevInfoEvents(XDevB1100 devInfo)
        {
            devInfo.BleNetworkStateEvent += HandleXDevInfoBleNetworkStepEvent;
            devInfo.DnmcUpdateEvent += HandleDnmcUpdateEvent;
            devInfo.DnmcV2UpdateEvent += HandleDnmcV2UpdateEvent;
            devInfo.DevLoginEvent += HandleLoginEvent;
            devInfo.DevRssiUpdateEvent += HandleRssiUpdateEvent;
        }
        protected void DettachXDevInfoEvents(XDevB1100 devInfo)
        {
            devInfo.BleNetworkStateEvent -= HandleXDevInfoBleNetworkStepEvent;
            devInfo.DnmcUpdateEvent -= HandleDnmcUpdateEvent;
            devInfo.DnmcV2UpdateEvent -= HandleDnmcV2UpdateEvent;
            devInfo.DevLoginEvent -= HandleLoginEvent;
            devInfo.DevRssiUpdateEvent -= HandleRssiUpdateEvent;
        }

        /// <summary>
        /// Each device event only wakes the worker loop so it re-evaluates at once instead of
        /// finishing its wait. This handler also logs any exception thrown while setting the event.
        /// </summary>
        protected void HandleXDevInfoBleNetworkStepEvent(object sender, DevBleNetworkStateEventArgs e)
        {
            try
            {
                this.ResetEvent.Set();
            }
            catch(Exception err)
            {
                Logger.Error(err);
            }

        }

        protected void HandleDnmcUpdateEvent(object sender, DevGIdTStruEventArgs<DevSaBwDnmc> e)
        {
            this.ResetEvent.Set();
        }

        protected void HandleDnmcV2UpdateEvent(object sender, DevGIdTStruEventArgs<DevSaBwDnmc_V2> e)
        {
            this.ResetEvent.Set();
        }

        protected void HandleLoginEvent(object sender, DevLoginEventArgs e)
        {
            this.ResetEvent.Set();
        }

        protected void HandleStaticInfoEvent(object sender, XDevStaticInfoEventArgs e)
        {
            this.ResetEvent.Set();
        }

        protected void HandleRssiUpdateEvent(object sender, RssiEventArg e)
        {
            this.ResetEvent.Set();
        }

        /// <summary>
        /// Repeat calls return at once. It marks Disposing, wakes the thread and sleeps 10 ms; it
        /// does not wait for the thread, which finishes cleanup on its own.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Disposing || Disposed)
                {
                    return;
                }
                Disposing = true;
                this.ResetEvent.Set();

                Thread.Sleep(10);
            }
            catch(Exception err)
            {
                Logger.Error(err);
            }
        }

    }
}
