/*
 * Device-model view models turn device events into bound display strings for the UI. Each
 * constructor subscribes handlers to the device's events and fills the descriptions from the
 * device's current state, and each Dispose removes those same handlers. Work-state updates are
 * posted to the main thread and passed to UpdateWorkStateDesc. Sensing, battery and ACC
 * descriptions are written directly inside the handler. The models extend one another: B2110 adds
 * battery voltage to B2100, B3100 adds ACC voltage and MKey settings to B2110, and B2220, B3101
 * and B3200 only change feature flags.
 */
using System;

namespace garsator.app.elsalin.ViewModel.Dev
{
    using garsator.app.elsalin.Data;
    using garsator.app.elsalin.Data.Dev;
    using garsator.app.elsalin.Data.Dev.Control.SensLock;
    using garsator.app.elsalin.Data.Args;
    using garsator.app.elsalin.Data.Dev.Args;
    using garsator.app.elsalin.Data.Dev.Bt;

    using ns.protocol.xdev.sabw.dnmc;
    using ns.tellania.xdevdata.dev.control;

    using garsator.app.elsalin.Util;

    /// <summary>
    /// B1100 Model ViewModel
    /// </summary>
    public class B1100ViewModel : DevViewModel
    {
        /// <summary>
        /// Subscribes to the three device events first, then decides sensing support. SupportSense
        /// stays false and the label reads unknown unless the device implements ISensLockModule and
        /// SupportSensLock() returns true.
        /// </summary>
        public B1100ViewModel(XDevB1100 devInfo) : base(devInfo)
        {
            devInfo.DnmcUpdateEvent += UpdateDnmcInfo;
            devInfo.DnmcV2UpdateEvent += UpdateDnmcV2Info;
            devInfo.SensLockChanged += HandleSensLockCfgUpdateEvent;

            // Both early returns below leave SupportSense false with the unknown label; only the
            // full path sets it true and shows the current lock configuration.
            this.SupportSense = false;
            ISensLockModule mod = (devInfo as ISensLockModule);
            if(mod == null)
            {
                UpdateSenseCtrlDesc(null);
                return;
            }

            if(mod.SupportSensLock() == false)
            {
                UpdateSenseCtrlDesc(null);
                return;
            }

            SupportSense = true;
            // 根据当前配置刷新
            UpdateSenseCtrlDesc(mod.SensLockCfg);
        }

        /// <summary>
        /// The device event may arrive off the UI thread, so the update is posted to the main
        /// thread. A missing payload is shown as work state 0.
        /// </summary>
        public void UpdateDnmcInfo(object sender, DevGIdTStruEventArgs<DevSaBwDnmc> e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                byte curState = e.Data.HasValue ? e.Data.Value.WorkState : (byte)0;

                UpdateWorkStateDesc(curState);
            });
        }

        /// <summary>
        /// Works like UpdateDnmcInfo for the V2 payload, and both versions feed the same
        /// UpdateWorkStateDesc.
        /// </summary>
        public void UpdateDnmcV2Info(object sender, DevGIdTStruEventArgs<DevSaBwDnmc_V2> e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                byte curState = e.Data.HasValue ? e.Data.Value.WorkState : (byte)0;

                UpdateWorkStateDesc(curState);
            });
        }

        protected void HandleSensLockCfgUpdateEvent(object sender, DevCtrlSensLockCfgArgs e)
        {
            UpdateSenseCtrlDesc(e.Cfg);
        }

        /// <summary>
        /// Builds the sensing label from a lock config. Null means unknown, AutoLock above 0 means
        /// enabled with a distance, and 0 or below means off.
        /// </summary>
        protected void UpdateSenseCtrlDesc(DevCtrlSensLockCfg cfg)
        {
            if(cfg == null)
            {
                this.SenseCtrlDesc = "自动感应：未知";
                return;
            }

            if(cfg.AutoLock > 0)
            {
                // The CalcDistance result is divided by 100 and shown in meters, e.g. a result of
                // 250 is displayed as 2.5米.
                double dis = SensLockConfigRule.CalcDistance(cfg.RssiTh);

                this.SenseCtrlDesc = String.Format($"自动感应：已开启 {dis/100}米");
            }
            else
            {
                this.SenseCtrlDesc = String.Format($"自动感应：关闭");
            }
        }

        /// <summary>
        /// Detaches the three handlers attached in the constructor before the base cleanup runs, so
        /// the device no longer calls into this view model.
        /// </summary>
        public override void Dispose()
        {
            (this.DevInfo as XDevB1100).DnmcUpdateEvent -= UpdateDnmcInfo;
            (this.DevInfo as XDevB1100).DnmcV2UpdateEvent -= UpdateDnmcV2Info;
            (this.DevInfo as XDevB1100).SensLockChanged -= HandleSensLockCfgUpdateEvent;
            base.Dispose();
        }
    }

    /// <summary>
    /// B2100产品的
    /// </summary>
    public class B2100ViewModel : DevViewModel
    {
        /// <summary>
        /// 纯粹蓝牙控制
        /// </summary>
        protected IDevBleCtrlMod bleCtrlMod = null;
        /// <summary>
        /// 感应3 控制
        /// </summary>
        protected garsator.app.elsalin.Data.Dev.Control.Sens3.ISens3Module ctrlSens3Mod = null;

        public IDevBleCtrlMod BleCtrlMod
        {
            get { return bleCtrlMod; }
        }

        public garsator.app.elsalin.Data.Dev.Control.Sens3.ISens3Module CtrlSens3Mod
        {
            get { return ctrlSens3Mod; }
        }

        /// <summary>
        /// Caches the device's Bluetooth and Sens3 interfaces before computing the label.
        /// UpdateDevCtrl dereferences both cached values without a null check, so the device passed
        /// in is expected to implement both interfaces.
        /// </summary>
        public B2100ViewModel(XDevB2100 devInfo) : base(devInfo)
        {
            bleCtrlMod = (devInfo as IDevBleCtrlMod);
            ctrlSens3Mod = (devInfo as garsator.app.elsalin.Data.Dev.Control.Sens3.ISens3Module);

            UpdateDevCtrl();

            // Unlike B1100, this model always reports sensing as supported.
            this.SupportSense = true;
            
            devInfo.DnmcV3UpdateEvent += UpdateDnmcV3Info;
            devInfo.DevCtrlSens3CfgUpdateEvent += HandleSens3CfgUpdateEvent;
            devInfo.BlePairSummaryUpdateEvent += HandleBlePairSummaryUpdateEvent;
        }

        /// <summary>
        /// Recomputes SenseCtrlDesc from the pairing summary and the Sens3 config. It shows not
        /// loaded if either is null and off unless this phone is the paired one. It shows an error
        /// if the config fails IsConfigLegal, and otherwise shows enabled with the StartAvgRssi
        /// distance divided by 100.
        /// </summary>
        public void UpdateDevCtrl()
        {
            if( this.bleCtrlMod.BlePairSummary == null 
                || this.ctrlSens3Mod.Sens3Cfg == null)
            {
                this.SenseCtrlDesc = "感应：未加载";
                return;
            }

            if(this.bleCtrlMod.BlePairSummary.SelfPaired == true)
            {
                // 已配对 选择自己手机，且已经设置了参数
                if(garsator.app.elsalin.Data.Dev.Control.Sens3.Sens3ConfigRule.IsConfigLegal(this.ctrlSens3Mod, this.ctrlSens3Mod.Sens3Cfg) == false)
                {
                    this.SenseCtrlDesc = "感应：参数错误，请重新配置";
                    return;
                }

                double dis = garsator.app.elsalin.Data.Dev.Control.Sens3.Sens3ConfigRule.CalcDistance(this.ctrlSens3Mod, this.ctrlSens3Mod.Sens3Cfg.StartAvgRssi);

                this.SenseCtrlDesc = String.Format($"感应：已开启感应({dis/100})");
            }
            else
            {
                this.SenseCtrlDesc = String.Format($"感应：未开启");
            }
        }

        /// <summary>
        /// Config changes and pairing changes both rerun UpdateDevCtrl, which reads the current
        /// state from the cached interfaces rather than from the event args.
        /// </summary>
        protected void HandleSens3CfgUpdateEvent(object sender, DevCtrlSens3CfgArgs e)
        {
            UpdateDevCtrl();
        }

        protected void HandleBlePairSummaryUpdateEvent(object sender, DevBtPairSummaryArgrs e)
        {
            UpdateDevCtrl();
        }

        /// <summary>
        /// Virtual so that subclasses can refresh extra fields on each V3 dynamic update. The
        /// work-state part is posted to the main thread.
        /// </summary>
        public virtual void UpdateDnmcV3Info(object sender, DevGIdTStruEventArgs<DevSaBwDnmc_V3> e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                byte curState = e.Data.HasValue ? e.Data.Value.WorkState : (byte)0;

                UpdateWorkStateDesc(curState);
            });
        }

        /// <summary>
        /// 是否支持设置工作状态音量
        /// </summary>
        public override bool SupportSetWorkStateToneVol
        {
            get
            {
                // Reads the Support flag through a cast to IWorkStateToneVolMod. B2110 and its
                // subclasses override this to return true.
                return (this.DevInfo as garsator.app.elsalin.Data.Dev.DevMod.IWorkStateToneVolMod).Support;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            (this.DevInfo as XDevB2100).DnmcV3UpdateEvent -= UpdateDnmcV3Info;
            (this.DevInfo as XDevB2100).DevCtrlSens3CfgUpdateEvent -= HandleSens3CfgUpdateEvent;
            (this.DevInfo as XDevB2100).BlePairSummaryUpdateEvent -= HandleBlePairSummaryUpdateEvent;
        }
    }

    /// <summary>
    /// B2110 产品的
    /// </summary>
    public class B2110ViewModel : B2100ViewModel
    {
        /// <summary>
        /// The device's battery interface, cast once in the constructor and read again on each V3
        /// update.
        /// </summary>
        protected garsator.app.elsalin.Data.Dev.DevMod.Bat.IBatMod batMod = null;

        public garsator.app.elsalin.Data.Dev.DevMod.Bat.IBatMod BatMod
        {
            get { return batMod; }
        }

        /// <summary>
        /// After the base constructor has set up sensing and subscriptions, fills BatVolDesc from
        /// the device's current battery voltage.
        /// </summary>
        public B2110ViewModel(XDevB2100 devInfo) : base(devInfo)
        {
            batMod   = (devInfo as garsator.app.elsalin.Data.Dev.DevMod.Bat.IBatMod);

            if(batMod.BatVoltageInMv.HasValue == false)
            {
                this.BatVolDesc = "---";                
            }
            else
            {
                // Millivolts are converted to volts and rounded to one decimal, e.g. 12345 mV
                // becomes 12.345 and is shown as 12.3V.
                double dInV = Math.Round(Convert.ToDouble(batMod.BatVoltageInMv) / 1000, 1);

                this.BatVolDesc = String.Format($"{dInV}V");
            }
        }

        public override void UpdateDnmcV3Info(object sender, DevGIdTStruEventArgs<DevSaBwDnmc_V3> e)
        {
            // The base posts the work-state update to the main thread. The battery text below is
            // set at once, from the device's current voltage rather than from e.
            base.UpdateDnmcV3Info(sender, e);

            if (batMod.BatVoltageInMv.HasValue == false)
            {
                this.BatVolDesc = "---";
            }
            else
            {
                double dInV = Math.Round(Convert.ToDouble(batMod.BatVoltageInMv) / 1000, 1);

                this.BatVolDesc = String.Format($"{dInV}V");
            }
        }

        /// <summary>
        /// 是否支持设置工作状态音量
        /// </summary>
        public override bool SupportSetWorkStateToneVol
        {
            get
            {
                return true;
            }
        }

        public override bool ShowInputVoltage
        {
            get
            {
                return true;
            }
        }

        // 绑定属性
        private string _batVolDesc { get; set; }
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public string BatVolDesc
        {
            get
            {
                return _batVolDesc;
            }
            set
            {
                _batVolDesc = value;
                RaisePropertyChanged("BatVolDesc");
            }
        }

        public override bool ShowLearnUserKey
        {
            get
            {
                // 2.18版本以上支持
                return this.DevInfo.SwVer >= 18;
            }
        }
    }

    /// <summary>
    /// B2220 产品 VM
    /// </summary>
    public class B2220ViewModel : B2110ViewModel
    {
        /// <summary>
        /// Adds only the saddle-lock flag to B2110; ShowLearnUserKey keeps the same
        /// software-version test.
        /// </summary>
        public B2220ViewModel(XDevB2110 devInfo) : base(devInfo)
        {

        }

        public override bool SupportOpenSaddleLock
        {
            get
            {
                return true;
            }
        }

        public override bool ShowLearnUserKey
        {
            get
            {
                // 2.18版本以上支持
                return this.DevInfo.SwVer >= 18;
            }
        }
    }

    /// <summary>
    /// B3100 产品 VM
    /// </summary>
    public class B3100ViewModel : B2110ViewModel, IDisposable 
    {
        /// <summary>
        /// Stores the device in dev before computing the ACC text and subscribing to MKey updates,
        /// because SetAccVolDesc and Dispose read through dev and Dev.
        /// </summary>
        public B3100ViewModel(garsator.app.elsalin.Data.Dev.XDevB3100 devInfo) : base (devInfo)
        {
            dev = devInfo;
            SetAccVolDesc();
            this.Dev.MKeyCfgUpdateEvent += HandleMKeyCfgUpdateEvent;
        }

        protected garsator.app.elsalin.Data.Dev.XDevB3100 dev { get; set; }
        public garsator.app.elsalin.Data.Dev.XDevB3100 Dev
        {
            get
            {
                return dev;
            }
        }

        /// <summary>
        /// 设置ACC输入电压的描述
        /// </summary>
        protected void SetAccVolDesc()
        {
            // Converts millivolts to volts with one decimal, e.g. 12600 mV shows 12.6V and 1500 mV
            // (1.5 V, under 2) shows 0V. A missing reading shows ---.
            if (dev.AccVolInMv.HasValue)
            {
                double dInV = Math.Round(Convert.ToDouble(this.Dev.AccVolInMv) / 1000, 1);

                if (dInV < 2)
                {
                    //  当小于2V时，认为没插线
                    dInV = 0;
                }

                this.AccVolDesc = String.Format($"{dInV}V");
            }
            else
            {
                this.AccVolDesc = "---";
            }
        }

        /// <summary>
        /// Builds a two-part summary from the MKey config: whether the key is enabled (打开 or 关闭),
        /// and the state it goes to when turned off, where 1 is lock mode and 2 is unlock mode.
        /// </summary>
        protected virtual void HandleMKeyCfgUpdateEvent(object sender, DevGIdTStruEventArgs<ns.protocol.xdev.sabw.mkey.DevSaBwMKeyCfg> e)
        {
            if (e.Data.HasValue == false)
            {
                this.MKeyCfgSummury = "未加载";
                return;
            }

            ns.protocol.xdev.sabw.mkey.DevSaBwMKeyCfg cfg = e.Data.Value;

            string keyIfFlgDesc = ns.protocol.xdev.sabw.mkey.DevSaBwMKeyFlg.GetEn(cfg.Flg) ? "打开" : "关闭";

            // Any other value shows a toast and is then treated as 1, so the summary reads lock
            // mode.
            if(1 != cfg.MKOffToState && 2 != cfg.MKOffToState)
            {
                UiUtil.Toast("配置错误，已调整为默认值");
                cfg.MKOffToState = 1;   // 若配置错误进行默认修复
            }

            string keyActFlgDesc = ( 1 == cfg.MKOffToState ) ? "锁车模式" : "解锁模式";

            MKeyCfgSummury = keyIfFlgDesc + "," + keyActFlgDesc;
        }

        /// <summary>
        /// Chains to B2110, which refreshes the battery text, then refreshes the ACC text from the
        /// device's current reading.
        /// </summary>
        public override void UpdateDnmcV3Info(object sender, DevGIdTStruEventArgs<DevSaBwDnmc_V3> e)
        {
            base.UpdateDnmcV3Info(sender, e);

            SetAccVolDesc();
        }

        /// <summary>
        /// 是否支持 MKey 配置
        /// </summary>
        public override bool SupportMKeyCfg
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Stays 未加载 until the first MKey config event arrives.
        /// </summary>
        private string _mkeyCfgSummury = "未加载";
        public string MKeyCfgSummury
        {
            get
            {
                return _mkeyCfgSummury;
            }
            set
            {
                _mkeyCfgSummury = value;
                RaisePropertyChanged("MKeyCfgSummury");
            }
        }

        public override bool ShowAccVoltage
        {
            get
            {
                return true;
            }
        }

        // 绑定属性
        private string _accVolDesc { get; set; }
        public string AccVolDesc
        {
            get
            {
                return _accVolDesc;
            }
            set
            {
                _accVolDesc = value;
                RaisePropertyChanged("AccVolDesc");
            }
        }

        /// <summary>
        /// Shown for every B3100 regardless of software version, unlike the version check in B2110.
        /// </summary>
        public override bool ShowLearnUserKey
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Runs the base cleanup first, then removes the MKey handler added in this class's
        /// constructor.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.Dev.MKeyCfgUpdateEvent -= HandleMKeyCfgUpdateEvent;
        }
    }

    /// <summary>
    /// B3101 产品 VM
    /// </summary>
    public class B3101ViewModel : B3100ViewModel
    {
        public B3101ViewModel(garsator.app.elsalin.Data.Dev.XDevB3101 devInfo) : base (devInfo)
        {

        }

        // 重载不可设置速度
        public override bool SupportOverSpd
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// B3200 产品 VM
    /// </summary>
    public class B3200ViewModel : B3100ViewModel, IDisposable
    {
        /// <summary>
        /// Behaves the same as B3100, except that the saddle-lock feature is enabled.
        /// </summary>
        public B3200ViewModel(garsator.app.elsalin.Data.Dev.XDevB3100 devInfo) : base(devInfo)
        {

        }

        public override bool SupportOpenSaddleLock
        {
            get
            {
                return true;
            }
        }
    }
}
