/*
 * Wraps a device data object as a bindable view model. The constructor copies the name, model
 * name, software version and the overspeed and vibration settings into properties, using fixed
 * defaults when that info has not been loaded yet, and then subscribes to the device's events.
 * Each event handler except the static-info one queues its work on the UI thread and rewrites the
 * matching properties. Every property setter raises PropertyChanged so bound views refresh.
 * Subclasses override the virtual capability flags and handlers, and Dispose removes the same
 * subscriptions the constructor added.
 */
using Xamarin.Forms;
using garsator.app.elsalin.Data.Dev;
using System;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.Lang;
using System.Collections.Generic;
using System.ComponentModel;
using ns.tellania.cmn.error;
using garsator.app.elsalin.Data.Args;
using ns.protocol.xdev;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.sif;
using ns.protocol.xdev.sabw.vbrt;
using ns.protocol.xdev.common.res;
using ns.garsator.global.def;

namespace garsator.app.elsalin.ViewModel.Dev
{
    /// <summary>
    /// 注意：此类属于UI操作所使用的设备贮存对象，继承或实现各类接口功能的实现亦属于UI范畴，
    /// 实际使用时，应使用XDev类作为存储设备的数据对象。
    /// 此设备储存对象只实现了数据更新，而没有基本的数据处理，包括设备间的比较，是否空置等。
    /// </summary>
    public abstract class DevViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Set once by the constructor. Attach and detach both reach the device through DevInfo, so
        /// both must see this same object for Dispose to remove the subscriptions.
        /// </summary>
        protected XDevBasic xdevInfo;
        public virtual XDevBasic DevInfo => xdevInfo;

        public DevViewModel(XDevBasic devInfo)
        {
            xdevInfo = devInfo;
            Name = devInfo.Name;
            // A shared device gets the suffix (共享), meaning shared, shown after its name; any
            // other device gets an empty string.
            NameSharedDesc = devInfo.IsFromDevShare ? "(共享)" : "";
            // An unknown model makes the lookup return null, which is replaced with an empty
            // string so the binding never receives null here.
            AppModelName = DevModelInfo.GetModelName(DevInfo.Model) ?? String.Empty;
            // The high nibble and low nibble print as two numbers joined by a dot: SwVer 0x23
            // gives "2.3", and 0x1A gives "1.10".
            SwVerDesc = String.Format("{0}.{1}", (DevInfo.SwVer >> 4) & 0x0F, DevInfo.SwVer & 0x0F);
            ImgAvator = $"avator_emotor_brown.png";
            // Runs the state handler once with the device's current state so the connection texts
            // get filled before any event arrives. The handler queues onto the UI thread, so those
            // properties are still unset when the constructor returns.
            UpdateBleNetworkState(this, new DevBleNetworkStateEventArgs(devInfo.GId, devInfo.BleNetworkState, devInfo.BleNetworkStateErr));
            // Overspeed values come from the loaded Sif info only when SifInfoLoadTms is above
            // zero. Before that the defaults are min 100, max 100 and value 5, and UpdateSifInfo
            // replaces them when data arrives.
            MinOverspdVol = DevInfo.SifInfoLoadTms > 0 ? devInfo.SifInfo.Value.OverSpdMinVol : (byte)100;
            MaxOverspdVol = DevInfo.SifInfoLoadTms > 0 ? devInfo.SifInfo.Value.OverSpdMaxVol : (byte)100;
            OverspdVol = DevInfo.SifInfoLoadTms > 0 ? devInfo.SifInfo.Value.OverSpdVol : (byte)5;
            // Vibration sensitivity follows the same rule: loaded values when VbrtInfoLoadTms is
            // above zero, otherwise min 1, max 10, level 1 and the unknown text. SliderVbrtSensLvl
            // is not set here, so it stays 0 until UpdateVbrtInfo runs.
            MinVbrtSensLvl = devInfo.VbrtInfoLoadTms > 0 ? devInfo.VbrtInfo.Value.MinLvl : (byte)1;
            MaxVbrtSensLvl = devInfo.VbrtInfoLoadTms > 0 ? devInfo.VbrtInfo.Value.MaxLvl : (byte)10;
            VbrtSensLvl = devInfo.VbrtInfoLoadTms > 0 ? devInfo.VbrtInfo.Value.Lvl : (byte)1;
            VbrtSensLvlDesc = devInfo.VbrtInfoLoadTms > 0 ? String.Format("{0}", devInfo.VbrtInfo.Value.Lvl) : XResource.Unkonwn;
            // Subscribing comes after every initial value is assigned, so handlers only update an
            // object that is already filled in.
            AttachAllXDevInfoEvents();
        }

        /// <summary>
        /// Wires the device's connection, Sif, vibration, static-info and boot-time events to this
        /// object's handlers. Overrides must keep this list in step with DettachAllXDevInfoEvents,
        /// because Dispose relies on that method to undo exactly these subscriptions.
        /// </summary>
        protected virtual void AttachAllXDevInfoEvents()
        {
            DevInfo.BleNetworkStateEvent += UpdateBleNetworkState;
            DevInfo.SifInfoUpdateEvent += UpdateSifInfo;
            DevInfo.VbrtInfoUpdateEvent += UpdateVbrtInfo;
            DevInfo.StaticInfoUpdateEvent += UpdateStaticInfo;
            DevInfo.BootTime.GetBootTimeResEvent += HandleBootTimeResEvent;
        }

        /// <summary>
        /// Removes each subscription made by AttachAllXDevInfoEvents. A handler left attached keeps
        /// this view model reachable from the device and still receiving updates after Dispose.
        /// </summary>
        protected virtual void DettachAllXDevInfoEvents()
        {
            DevInfo.BleNetworkStateEvent -= UpdateBleNetworkState;
            DevInfo.SifInfoUpdateEvent -= UpdateSifInfo;
            DevInfo.VbrtInfoUpdateEvent -= UpdateVbrtInfo;
            DevInfo.StaticInfoUpdateEvent -= UpdateStaticInfo;
            DevInfo.BootTime.GetBootTimeResEvent -= HandleBootTimeResEvent;
        }

        /// <summary>
        /// Maps work-state codes to display text. Some entries are literal strings (lock/arm,
        /// unlock/disarm, start, waiting to start) and the rest come from the language resources.
        /// Codes missing from this table show as unknown through UpdateWorkStateDesc.
        /// </summary>
        protected Dictionary<byte, String> WorkStateDescDic = new Dictionary<byte, string> {
            {(byte)DevSaBwWorkState.Arm, "锁车(布防)"},
            {(byte)DevSaBwWorkState.Disarm, "解锁(撤防)"},
            {(byte)DevSaBwWorkState.OKS, "启动"},
            {(byte)DevSaBwWorkState.Call, XResource.CallMode},
            {(byte)DevSaBwWorkState.Learn, XResource.LearnKeyMode},
            {(byte)DevSaBwWorkState.SensWaitOks, "待启动" },
            {(byte)DevSaBwWorkState.Bind, XResource.BindMode},
            {(byte)DevSaBwWorkState.MKTof, XResource.MKTofMode}
        };

        /// <summary>
        /// Only the name is taken from static-info events. It is assigned on whichever thread
        /// raises the event, unlike the other handlers, which queue their work onto the UI thread.
        /// </summary>
        public void UpdateStaticInfo(object sender, XDevStaticInfoEventArgs e)
        {
            Name = e.Name;
        }

        public string OGId => DevInfo.OGId;
        public string GId => DevInfo.GId;

        private String _name { get; set; }
        /// <summary>
        /// Like every property in this class, the setter raises PropertyChanged on each assignment,
        /// even when the value is unchanged.
        /// </summary>
        public String Name
        {
            get { return _name; }

            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        private String _nameSharedDesc { get; set; }
        public String NameSharedDesc
        {
            get { return _nameSharedDesc; }

            set
            {
                _nameSharedDesc = value;
                RaisePropertyChanged("NameSharedDesc");
            }
        }

        private String _imgAvator { get; set; }
        public String ImgAvator
        {
            get { return _imgAvator; }

            set
            {
                _imgAvator = value;
                RaisePropertyChanged("ImgAvator");
            }
        }

        private String _appModelName { get; set; }
        public String AppModelName
        {
            get { return _appModelName; }

            set
            {
                _appModelName = value;
                RaisePropertyChanged("AppModelName");
            }
        }

        private String _swVerDesc { get; set; }
        public String SwVerDesc
        {
            get { return _swVerDesc; }

            set
            {
                _swVerDesc = value;
                RaisePropertyChanged("SwVerDesc");
            }
        }

        /// <summary>
        /// Starts white, the same colour that Selected assigns when an item is deselected.
        /// </summary>
        private Xamarin.Forms.Color _backgroundColor = Xamarin.Forms.Color.White;

        /// <summary>
        /// Turns a connection-state event into the state text and the connect/stop button text. The
        /// work is queued on the UI thread, so it runs after the caller returns and sees
        /// LastNetworkError as left by earlier queued calls.
        /// </summary>
        public virtual void UpdateBleNetworkState(object sender, DevBleNetworkStateEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var stateDesc = Lang.XResource.Unkonwn;
                switch (e.State)
                {
                    case XDevBleNetworkState.Stop:
                        {
                            stateDesc = Lang.XResource.Stop;
                            break;
                        }
                    case XDevBleNetworkState.Searching:
                        {
                            stateDesc = Lang.XResource.XDevSimBleConnStateSearchDevice;
                            break;
                        }
                    case XDevBleNetworkState.Connecting:
                        {
                            stateDesc = Lang.XResource.StartConnect;
                            break;
                        }
                    case XDevBleNetworkState.GettingService:
                        {
                            // The three service setup steps share one text and are told apart only
                            // by the suffix (1), (2) or (3).
                            stateDesc = Lang.XResource.XDevSimBleConnStateInitService + "(1)";
                            break;
                        }
                    case XDevBleNetworkState.GettingChars:
                        {
                            stateDesc = Lang.XResource.XDevSimBleConnStateInitService + "(2)";
                            break;
                        }
                    case XDevBleNetworkState.OpenningIndicate:
                        {
                            stateDesc = Lang.XResource.XDevSimBleConnStateInitService + "(3)";
                            break;
                        }
                    case XDevBleNetworkState.BleConnectorReady:
                        {
                            stateDesc = Lang.XResource.NetworkReady;
                            break;
                        }
                    case XDevBleNetworkState.Logining:
                        {
                            stateDesc = Lang.XResource.Logining;
                            break;
                        }
                    case XDevBleNetworkState.Work:
                        {
                            stateDesc = Lang.XResource.Runing;
                            //连接成功，清除连接上一次的失败错误
                            LastNetworkError = new Error();
                            break;
                        }
                    case XDevBleNetworkState.NetworkError:
                        {
                            // Only a failing error replaces the stored one, so a NetworkError
                            // event that carries a success value leaves the previous error number
                            // on screen.
                            if (!e.Err.IsSuccess()) LastNetworkError = e.Err ?? new Error();
                            stateDesc = Lang.XResource.ErrorOccure;
                            break;
                        }
                    default:
                        {
                            stateDesc = Lang.XResource.Unkonwn;
                            break;
                        }
                }
                // While the stored error is not a success, its number is appended to the state
                // text. For example, Searching after an error numbered -5 shows the searching text
                // followed by (最新错误:-5), meaning "latest error -5". The suffix stays through later
                // states until a Work event stores a new Error.
                BleNetworkStateDesc = !LastNetworkError.IsSuccess() ? $"{stateDesc}(最新错误:{LastNetworkError.No})" : stateDesc;

                // With IsBleConnectorRestartAuto set, only Stop offers 连接设备 (connect device), and
                // every other state, NetworkError included, offers stop. Without it, NetworkError
                // also offers connect.
                if (DevInfo.IsBleConnectorRestartAuto)
                    BleNetworkOpDesc = (XDevBleNetworkState.Stop != e.State) ? Lang.XResource.StopConnect : "连接设备";
                else
                    BleNetworkOpDesc = (XDevBleNetworkState.Stop != e.State && XDevBleNetworkState.NetworkError != e.State)
                    ? Lang.XResource.StopConnect
                    : "连接设备";
            });
        }

        /// <summary>
        /// Holds the last failing connection error. A Work event resets it to a new Error, and the
        /// state text built in UpdateBleNetworkState reads it.
        /// </summary>
        public Error LastNetworkError
        {
            get { return _lastNetworkError; }

            set
            {
                _lastNetworkError = value;
                RaisePropertyChanged("LastNetworkError");
            }
        }

        private Error _lastNetworkError = new Error();

        private String _bleNetworkStateDesc { get; set; }
        public String BleNetworkStateDesc
        {
            get { return _bleNetworkStateDesc; }

            set
            {
                _bleNetworkStateDesc = value;
                RaisePropertyChanged("BleNetworkStateDesc");
            }
        }

        private String _bleNetworkOpDesc { get; set; }
        public String BleNetworkOpDesc
        {
            get { return _bleNetworkOpDesc; }

            set
            {
                _bleNetworkOpDesc = value;
                RaisePropertyChanged("BleNetworkOpDesc");
            }
        }

        /// <summary>
        /// Fills the boot time from a device reply on the UI thread. A reply without data, or with
        /// a negative Rslt, resets the text to "0 0:0:0.0" but leaves BootSec and BootUs unchanged.
        /// The negative case also shows a toast with the code (获取设备时钟失败, meaning "failed to get
        /// device clock").
        /// </summary>
        protected void HandleBootTimeResEvent(object sender, DevGIdTStruEventArgs<DevGetBootTimeRes> e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!e.Data.HasValue)
                {
                    BootTimeDesc = GenerateBootTimeDesc(0, 0);
                    return;
                }
                if (e.Data.Value.Rslt < 0)
                {
                    BootTimeDesc = GenerateBootTimeDesc(0, 0);
                    UiUtil.Toast($"获取设备时钟失败:{e.Data.Value.Rslt}", null, true);
                    return;
                }
                // Setting the seconds and then the microseconds regenerates the text twice. The
                // first pass briefly pairs the new seconds with the old microseconds.
                BootSec = e.Data.Value.Sec;
                BootUs = e.Data.Value.Us;
            });
        }
        /// <summary>
        /// Formats an uptime as days, then h:m:s, then milliseconds, with no zero padding. Example:
        /// sec 90061 and us 500000 give 1 day with 3661 left, then 1 hour with 61 left, then 1
        /// minute and 1 second, plus 500 ms, so "1 1:1:1.500". us 5000 gives ".5", which means 5
        /// ms.
        /// </summary>
        private static string GenerateBootTimeDesc(uint sec, uint us)
        {
            var dayAmount = (sec) / 86400;
            var leftSec = (sec) % 86400;
            var hourAmount = leftSec / 3600;
            var leftSec2 = leftSec % 3600;
            var minAmount = leftSec2 / 60;
            var secAmount = leftSec2 % 60;
            var ussAmount = us / 1000;
            return $"{dayAmount} {hourAmount}:{minAmount}:{secAmount}.{ussAmount}";
        }

        /// <summary>
        /// Starts empty, so nothing shows until a boot-time reply arrives or BootSec or BootUs is
        /// set.
        /// </summary>
        private String _bootTimeDesc { get; set; } = "";

        private uint _bootSec { get; set; }
        public uint BootSec
        {
            get { return _bootSec; }

            set
            {
                _bootSec = value;
                RaisePropertyChanged(nameof(BootSec));
                // The text is rebuilt from both parts on each change, so it follows whichever part
                // was just set.
                BootTimeDesc = GenerateBootTimeDesc(BootSec, BootUs);
            }
        }

        private uint _bootUs { get; set; }
        public uint BootUs
        {
            get { return _bootUs; }

            set
            {
                _bootUs = value;
                RaisePropertyChanged(nameof(BootUs));
                BootTimeDesc = GenerateBootTimeDesc(BootSec, BootUs);
            }
        }

        public String BootTimeDesc
        {
            get { return _bootTimeDesc; }

            set
            {
                _bootTimeDesc = value;
                RaisePropertyChanged(nameof(BootTimeDesc));
            }
        }

        /// <summary>
        /// When data is present, copies the level and range and maps the level onto 0..1 for the
        /// slider. With no data, the slider drops to 0 and the text becomes unknown, while the
        /// level and range keep their previous values.
        /// </summary>
        public virtual void UpdateVbrtInfo(object sender, DevGIdTStruEventArgs<DevSaBwVbrtInfo> e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (e.Data.HasValue)
                {
                    VbrtSensLvl = e.Data.Value.Lvl;
                    MinVbrtSensLvl = e.Data.Value.MinLvl;
                    MaxVbrtSensLvl = e.Data.Value.MaxLvl;
                    // The byte subtraction is done in int. Example: level 4, min 1, max 10 gives
                    // (4-1)/(10-1) ≈ 0.333, and a level below min gives a negative fraction rather
                    // than wrapping around.
                    SliderVbrtSensLvl = Convert.ToDouble(VbrtSensLvl - MinVbrtSensLvl) / Convert.ToDouble(MaxVbrtSensLvl - MinVbrtSensLvl);
                    VbrtSensLvlDesc = $"{VbrtSensLvl}";
                }
                else
                {
                    SliderVbrtSensLvl = 0;
                    VbrtSensLvlDesc = XResource.Unkonwn;
                }
            });
        }

        /// <summary>
        /// Slider position as a fraction of the min..max range, not the raw level.
        /// </summary>
        private double _sliderVbrtSensLvl { get; set; }
        public double SliderVbrtSensLvl
        {
            get { return _sliderVbrtSensLvl; }

            set
            {
                _sliderVbrtSensLvl = value;
                RaisePropertyChanged(nameof(SliderVbrtSensLvl));
            }
        }

        private byte _minVbrtSensLvl { get; set; }
        public byte MinVbrtSensLvl
        {
            get { return _minVbrtSensLvl; }

            set
            {
                _minVbrtSensLvl = value;
                RaisePropertyChanged(nameof(MinVbrtSensLvl));
            }
        }

        private byte _maxVbrtSensLvl { get; set; }
        public byte MaxVbrtSensLvl
        {
            get { return _maxVbrtSensLvl; }

            set
            {
                _maxVbrtSensLvl = value;
                RaisePropertyChanged(nameof(MaxVbrtSensLvl));
            }
        }

        private byte _vbrtSensLvl { get; set; }
        public byte VbrtSensLvl
        {
            get { return _vbrtSensLvl; }

            set
            {
                _vbrtSensLvl = value;
                RaisePropertyChanged(nameof(VbrtSensLvl));
            }
        }

        private String _vbrtSensLvlDesc { get; set; }
        public String VbrtSensLvlDesc
        {
            get { return _vbrtSensLvlDesc; }

            set
            {
                _vbrtSensLvlDesc = value;
                RaisePropertyChanged(nameof(VbrtSensLvlDesc));
            }
        }

        /// <summary>
        /// Capability flags are virtual defaults for subclasses to override; overspeed support is
        /// on unless overridden.
        /// </summary>
        public virtual bool SupportOverSpd => true;

        /// <summary>
        /// Copies the overspeed value and range on the UI thread. An event without data leaves the
        /// previous values in place and, unlike UpdateVbrtInfo, resets nothing.
        /// </summary>
        public virtual void UpdateSifInfo(object sender, DevGIdTStruEventArgs<DevSaBwSifInfo> e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (e.Data.HasValue)
                {
                    OverspdVol = e.Data.Value.OverSpdVol;
                    MinOverspdVol = e.Data.Value.OverSpdMinVol;
                    MaxOverspdVol = e.Data.Value.OverSpdMaxVol;
                }
            });
        }

        private byte _minOverspdVol { get; set; }
        public byte MinOverspdVol
        {
            get { return _minOverspdVol; }

            set
            {
                _minOverspdVol = value;
                RaisePropertyChanged(nameof(MinOverspdVol));
            }
        }

        private byte _maxOverspdVol { get; set; }
        public byte MaxOverspdVol
        {
            get { return _maxOverspdVol; }

            set
            {
                _maxOverspdVol = value;
                RaisePropertyChanged(nameof(MaxOverspdVol));
            }
        }

        private byte _overspdVol { get; set; }
        public byte OverspdVol
        {
            get { return _overspdVol; }

            set
            {
                _overspdVol = value;
                RaisePropertyChanged(nameof(OverspdVol));
            }
        }

        /// <summary>
        /// Subclasses call this when a work state arrives. A code absent from WorkStateDescDic
        /// shows the unknown text, and the ContainsKey check avoids a KeyNotFoundException.
        /// </summary>
        protected virtual void UpdateWorkStateDesc(byte state)
        {
            WorkStateDesc = WorkStateDescDic.ContainsKey(state) ? WorkStateDescDic[state] : XResource.Unkonwn;
        }

        private String _workStateDesc { get; set; }
        public String WorkStateDesc
        {
            get { return _workStateDesc; }

            set
            {
                _workStateDesc = value;
                RaisePropertyChanged("WorkStateDesc");
            }
        }

        private bool _supportSense { get; set; }
        public bool SupportSense
        {
            get { return _supportSense; }

            set
            {
                _supportSense = value;
                RaisePropertyChanged("SupportSense");
            }
        }

        private String _senseCtrlDesc { get; set; }
        public String SenseCtrlDesc
        {
            get { return _senseCtrlDesc; }

            set
            {
                _senseCtrlDesc = value;
                RaisePropertyChanged("SenseCtrlDesc");
            }
        }

        /// <summary>
        /// Only the S1100 model reports music-connect support unless a subclass overrides this
        /// flag.
        /// </summary>
        public virtual bool SupportMusicConnect => XDevAppModelDef.S1100 == DevInfo.Model;

        public virtual bool SupportOpenSaddleLock => false;

        private bool _selected { get; set; }
        public bool Selected
        {
            get { return _selected; }

            set
            {
                _selected = value;
                RaisePropertyChanged("Selected");
                // Light grey (237,237,237) when selected, white otherwise. It is set after the
                // Selected notification, so listeners see Selected change before BackgroundColor
                // does.
                BackgroundColor = _selected ? Color.FromRgb(237, 237, 237) : Color.White;
            }
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;

            set
            {
                _backgroundColor = value;
                RaisePropertyChanged("BackgroundColor");
            }
        }

        public virtual bool SupportSetWorkStateToneVol => false;

        public virtual bool ShowInputVoltage => false;

        public virtual bool ShowLearnUserKey => false;

        public virtual bool SupportMKeyCfg => false;

        public virtual bool ShowAccVoltage => false;

        /// <summary>
        /// These three flags report support based on whether the device exposes the matching module
        /// object, unless a subclass overrides them.
        /// </summary>
        public virtual bool SupportOSK => DevInfo.OSKMod != null;

        public virtual bool SupportNFC => DevInfo.NfcMod != null;

        public virtual bool SupportAutoLock => DevInfo.AutoLockMod != null;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property names passed here must match the public property names exactly, or bound views
        /// do not refresh.
        /// </summary>
        protected void RaisePropertyChanged(String field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }

        /// <summary>
        /// Detaches only the base subscriptions. Subclasses that add their own handlers must remove
        /// them in an override, as S1100ViewModel does before calling this.
        /// </summary>
        public virtual void Dispose()
        {
            DettachAllXDevInfoEvents();
        }
    }
}
