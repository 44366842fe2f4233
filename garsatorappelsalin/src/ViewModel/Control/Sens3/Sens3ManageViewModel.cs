/*
 * Backs the settings screen for a device's sensing start module, using Sens3Mod for the supported
 * actions and value ranges. It loads a device Sens3Config into bindable properties and rebuilds a
 * Sens3Config from them in GetConfig. The constructor calls UpdateFromSens3Cfg and then
 * UpdateBlePairSummary, and both end in UpdateSensOpen, which shows sensing as on only when a
 * config is loaded and this phone is paired. Byte settings are held as value/1000 doubles for
 * sliders, and each of those setters refreshes a text description. The CloseAct and AwayAct
 * setters search their item collections, so those collections must be built before either act is
 * set.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using System.Net.NetworkInformation;

using garsator.app.elsalin.Util;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.Control.Sens3;

using garsator.app.elsalin.Service;
using garsator.app.elsalin.IService;
using nc=ns.tellania;
using nd=ns.tellania.xdevdata;
using np=ns.protocol;
using ns.tellania.xdevdata.dev.control;
using ns.garsator.global.def;
using ns.protocol.xdev.sabw.sens3;

using garsator.app.elsalin.ViewModel.Dev;
using garsator.app.elsalin.Data.Dev.Bt;

namespace garsator.app.elsalin.ViewModel.Control.Sens3
{
    /**
     * 感应启动控制模块设置界面 ViewModel
     */
    public class Sens3ManageViewModel : INotifyPropertyChanged
    {
        //配置项
        protected DevViewModel devVm = null;
        public DevViewModel DevVm { get { return devVm; } }
        /// <summary>
        /// Taken from DevVm.DevInfo with an as cast in the constructor. Every action list, range
        /// item and default used by this class is read through it.
        /// </summary>
        public ISens3Module Sens3Mod { get; protected set; } 
        /// <summary>
        /// Views the same DevInfo object through IDevBleCtrlMod; the constructor reads its
        /// BlePairSummary once.
        /// </summary>
        protected IDevBleCtrlMod BleCtrlMod = null;

        //当前设备配置
        protected nd.dev.control.Sens3Config sens3Cfg = null;
        /// <summary>
        /// Holds the config last passed to UpdateFromSens3Cfg exactly as received, even when the
        /// displayed values were replaced by legal ones. Null means not loaded.
        /// </summary>
        public nd.dev.control.Sens3Config Sens3Cfg { get { return sens3Cfg; } }

        //设备配对情况
        protected BtPairSummary blePairSummary = null;
        public BtPairSummary BlePairSummary { get { return blePairSummary; } }

        /// <summary>
        /// Loads the config before the pairing summary. Each update ends in UpdateSensOpen, and
        /// only after the second call do both of its inputs reflect the device.
        /// </summary>
        public Sens3ManageViewModel(DevViewModel devVm)
        {
            this.devVm = devVm;
            Sens3Mod = devVm.DevInfo as ISens3Module;
            BleCtrlMod = devVm.DevInfo as IDevBleCtrlMod;
            UpdateFromSens3Cfg(Sens3Mod.Sens3Cfg);
            UpdateBlePairSummary(BleCtrlMod.BlePairSummary);
            ShowAdvanceConfig = false;
        }

        #region 属性
        /// <summary>
        /// These three are computed on every read and raise no change notification, so a binding
        /// sees new values only when it re-reads them.
        /// </summary>
        public string Name { get { return DevVm.DevInfo.Name; } }
        public string GapName { get { return Sens3Mod.GenerateBleGapName(DevVm.DevInfo.GId); } }
        /// <summary>
        /// Joins the model name and the version with " V"; for example, model X and version 1.2
        /// give "X V1.2".
        /// </summary>
        public string SwDesc { get { return DevVm.AppModelName + " V" + DevVm.SwVerDesc; } }
        #region 设备配对情况
        private bool? _devPaired = null;
        /// <summary>
        /// Three states drive PairedDesc: true gives the paired text, null the not-loaded text and
        /// false the not-paired text. UpdateBlePairSummary fills it from SelfPaired.
        /// </summary>
        public bool? DevPaired
        {
            get { return _devPaired; }
            set
            {
                _devPaired = value;
                RaisePropertyChanged("DevPaired");
                if (_devPaired == true)
                {
                    PairedDesc = "已配对";
                }
                else
                {
                    if (_devPaired == null)
                    {
                        PairedDesc = "未加载";
                    }
                    else
                    {
                        PairedDesc = "未配对";
                    }
                }
            }
        }
        private string _pairedDesc = null;
        public string PairedDesc
        {
            get { return _pairedDesc; }
            set
            {
                _pairedDesc = value;

                RaisePropertyChanged("PairedDesc");
            }
        }
        private ushort? _devPairedTotal = null;
        /// <summary>
        /// Null shows the not-loaded text; otherwise the count is shown as plain digits, so 3 gives
        /// "3".
        /// </summary>
        public ushort? DevPairedTotal
        {
            get { return _devPairedTotal; }
            set
            {
                _devPairedTotal = value;
                RaisePropertyChanged("DevPairedTotal");
                if(_devPairedTotal == null)
                {
                    DevPairedTotalDesc = "未加载";
                }
                else
                {
                    DevPairedTotalDesc = string.Format("{0}", _devPairedTotal);
                }
            }
        }
        private string _devPairedTotalDesc = null;
        public string DevPairedTotalDesc
        {
            get { return _devPairedTotalDesc; }
            set
            {
                _devPairedTotalDesc = value;

                RaisePropertyChanged("DevPairedTotalDesc");
            }
        }
        #endregion //设备配对情况

        #region 安全感应开关
        private bool _sensOpen = false;
        /// <summary>
        /// Also notifies SupportMvThenOn, so a binding to it re-reads whenever sensing is switched.
        /// Its value comes from UpdateSensOpen, not from the config.
        /// </summary>
        public bool SensOpen
        {
            get { return _sensOpen; }
            set
            {
                _sensOpen = value;
                RaisePropertyChanged("SensOpen");
                RaisePropertyChanged("SupportMvThenOn");
            }
        }
        /// <summary>
        /// Chooses the third help line. For models B3100 and B3200 the text depends on
        /// DisarmNoSense, which drops unlock mode from the listed modes; every other model gets one
        /// fixed text. The DisarmNoSense setter calls it, so the text follows each change of that
        /// flag.
        /// </summary>
        protected void GenerateSensOpenDesc3()
        {
            //10或9:软硬件2A0
            if(XDevAppModelDef.B3100 == DevVm.DevInfo.Model ||XDevAppModelDef.B3200 == DevVm.DevInfo.Model)
            {
                if(DisarmNoSense)
                {
                    SensOpenDesc3 = "3、自动感应在 锁车、启动 模式下可用；";
                }
                else
                {
                    SensOpenDesc3 = "3、自动感应在 锁车、解锁、启动 模式下可用；";
                }
            }
            else
            {
                //默认情况，解锁无感应  
                SensOpenDesc3 = "3、自动感应在 锁车(布防) 和 启动 模式下才可用；";
            }
        }
        private string _sensOpenDesc3 =null;
        public string SensOpenDesc3
        {
            get { return _sensOpenDesc3; }
            set
            {
                _sensOpenDesc3 = value;
                RaisePropertyChanged("SensOpenDesc3");
            }
        }
        #endregion //安全感应开关

        #region 启动后车轮保持静止
        private bool _whlStill = false;
        public bool WhlStill
        {
            get { return _whlStill; }
            set
            {
                _whlStill = value;
                RaisePropertyChanged("WhlStill");
            }
        }
        #endregion //启动后车轮保持静止

        #region 启动时不检测震动
        private bool _notChkVbrt = false;
        public bool NotChkVbrt
        {
            get { return _notChkVbrt; }
            set
            {
                _notChkVbrt = value;
                RaisePropertyChanged("NotChkVbrt");
            }
        }
        #endregion //启动时不检测震动

        #region 关闭(启动)简要车辆状态
        /// <summary>
        /// Shared by all instances, this maps each close act code to its display name and help
        /// text. InitCloseActList shows only codes that both the module supports and this list
        /// contains.
        /// </summary>
        public static IList<Sens3ActNameDesc> CloseActDescList = new List<Sens3ActNameDesc>()
        {
            new Sens3ActNameDesc((byte)DevSaBwSens3CloseAct.OksFire, "启动车辆", "靠近车辆时，车辆直接启动(仪表点亮)，可直接骑走；"),
            new Sens3ActNameDesc((byte)DevSaBwSens3CloseAct.OksMvFire, "移动点火", "靠近车辆时，车辆解除设防，拍打或推动车辆，车子才会启动；适合车主经常将车子停在店门口且人在车子附近的场景；"),
            new Sens3ActNameDesc((byte)DevSaBwSens3CloseAct.OksOSKFire, "按钮启动", "靠近车辆时，车辆解除设防，短按一键启动按钮(0.5秒以上)启动车辆，在启动状态短按按钮下电；"),
        };
        /// <summary>
        /// Copies the selected item's Act into CloseAct. If several items are selected, the last
        /// one in list order wins; if none is, CloseAct keeps its value.
        /// </summary>
        public void HandleCloseActSelectionChanged()
        {
            foreach (Sens3ActItem act in CloseActCol)
            {
                if (act.Selected)
                {
                    CloseAct = act.Act;
                }
            }
        }
        private ObservableCollection<Sens3ActItem> _closeActCol = null;
        public ObservableCollection<Sens3ActItem> CloseActCol
        {
            get { return _closeActCol; }
            set
            {
                _closeActCol = value;
                RaisePropertyChanged("CloseActCol");
            }
        }

        private byte _closeAct = 0;
        /// <summary>
        /// OksOSKFire shows the button part and hides the sensing part; any other act does the
        /// reverse. CloseActCol must already exist, because the loop below reads it.
        /// </summary>
        public byte CloseAct
        {
            get { return _closeAct; }
            set
            {
                _closeAct = value;
                RaisePropertyChanged("CloseAct");
                
                if((byte)DevSaBwSens3CloseAct.OksOSKFire == _closeAct)
                {
                    ShowOSKPart = true;
                    ShowSensPart = false;
                }
                else
                {
                    ShowOSKPart = false;
                    ShowSensPart = true;
                }
                // Takes the first item with a matching Act; with no match, CloseActDesc keeps its
                // earlier text.
                foreach (Sens3ActItem act in CloseActCol)
                {
                    if (_closeAct == act.Act)
                    {
                        CloseActDesc = act.Name;
                        break;
                    }
                }
            }
        }
        private string _closeActDesc = null;
        public string CloseActDesc
        {
            get { return _closeActDesc; }
            set
            {
                _closeActDesc = value;
                RaisePropertyChanged("CloseActDesc");
            }
        }

        #region 电机钥匙检测
        private bool _showOSKPart = false;
        public bool ShowOSKPart
        {
            get { return _showOSKPart; }
            set
            {
                _showOSKPart = value;
                RaisePropertyChanged("ShowOSKPart");
            }
        }
        #endregion //电机钥匙检测
        #region 感应检测
        private bool _showSensPart = false;
        public bool ShowSensPart
        {
            get { return _showSensPart; }
            set
            {
                _showSensPart = value;
                RaisePropertyChanged("ShowSensPart");
            }
        }
        #endregion //感应检测
        //创建set action List for ctvAct
        protected virtual void InitCloseActList()
        {
            // Rebuilds the close act choices in the module's order, then selects the first item
            // and makes it CloseAct. The new collection is assigned before CloseAct is set,
            // because the CloseAct setter searches it.
            CloseActCol = new ObservableCollection<Sens3ActItem>();

            IList<byte> supportActList = Sens3Mod.GetSupportCloseAct();

            foreach (byte act in supportActList)
            {
                // Take(1) keeps only the first description entry for this act. An act with no
                // entry yields an empty sequence and is skipped, and an act listed twice by the
                // module gives two items.
                var actDesc = Sens3ManageViewModel.CloseActDescList.Where((item) => { return item.Act == act; }).Select((item) => 
                {
                    return new Sens3ActItem()
                    {
                        Act = act,
                        Name = item.Name,
                        Desc = item.Desc,
                        Selected = false
                    };
                }).Take(1);
                if(actDesc.Any())
                {
                    CloseActCol.Add(actDesc.First());
                }
                
            }

            //Default Value
            if(CloseActCol.Any())
            {
                // Runs only when at least one act is listed; otherwise CloseAct keeps its previous
                // value.
                CloseActCol.First().Selected = true;
                CloseAct = CloseActCol.First().Act;
            }
        }
        #endregion //关闭(启动)简要车辆状态

        #region 离开时触发动作
        private bool _disarmNoSense = false;
        /// <summary>
        /// Each change rebuilds AwayActCol, which resets AwayAct to the first listed act and drops
        /// any earlier choice. It also regenerates the third sensing help line.
        /// </summary>
        public bool DisarmNoSense
        {
            get { return _disarmNoSense; }
            set
            {
                _disarmNoSense = value;
                RaisePropertyChanged("DisarmNoSense");
                InitAwayActList(_disarmNoSense);
                GenerateSensOpenDesc3();
            }
        }
        /// <summary>
        /// Shared by all instances, this holds the name and help text for each away act code;
        /// InitAwayActList reads it.
        /// </summary>
        public static IList<Sens3ActNameDesc> AwayActDescList = new List<Sens3ActNameDesc>()
        {
            new Sens3ActNameDesc((byte)DevSaBwSens3AwayAct.Arm, "进入锁车模式", "锁车模式下车辆熄火并开启防盗，检测到车轮转动或车辆异动会发出报警音并锁电机；"),
            new Sens3ActNameDesc((byte)DevSaBwSens3AwayAct.Disarm, "进入解锁模式", "解锁模式下车辆熄火，注意该模式不会开启防盗；"),
        };
        /// <summary>
        /// Follows the same rule as the close act handler: the last selected item sets AwayAct, and
        /// with none selected AwayAct stays unchanged.
        /// </summary>
        public void HandleAwayActSelectionChanged()
        {
            foreach (Sens3ActItem act in AwayActCol)
            {
                if (act.Selected)
                {
                    AwayAct = act.Act;
                }
            }
        }
        private ObservableCollection<Sens3ActItem> _awayActCol = null;
        public ObservableCollection<Sens3ActItem> AwayActCol
        {
            get { return _awayActCol; }
            set
            {
                _awayActCol = value;
                RaisePropertyChanged("AwayActCol");
            }
        }

        private byte _awayAct = 0;
        /// <summary>
        /// Updates AwayActDesc from the first item with this Act; an act missing from AwayActCol
        /// leaves the description as it was. AwayActCol must not be null here.
        /// </summary>
        public byte AwayAct
        {
            get { return _awayAct; }
            set
            {
                _awayAct = value;
                RaisePropertyChanged("AwayAct");
                foreach (Sens3ActItem act in AwayActCol)
                {
                    if (_awayAct == act.Act)
                    {
                        AwayActDesc = act.Name;
                        break;
                    }
                }
            }
        }
        private string _awayActDesc = null;
        public string AwayActDesc
        {
            get { return _awayActDesc; }
            set
            {
                _awayActDesc = value;
                RaisePropertyChanged("AwayActDesc");
            }
        }

        //创建set action List for ctvAct
        protected virtual void InitAwayActList(bool disarmNoSens)
        {
            // Builds the away act choices from the module's list, leaving out Disarm when
            // disarmNoSens is true. For example, supported Arm and Disarm with the flag set give
            // only Arm. The first remaining item is then selected and becomes AwayAct.
            AwayActCol = new ObservableCollection<Sens3ActItem>();

            //根据设备配置Sens3Mod获取动作列表
            IList<byte> orgActList = Sens3Mod.GetSupportAwayAct();

            //Copy orgActList
            List<byte> supportActList = new List<byte>();
            // The module's list is copied into a new list, so filtering out Disarm leaves the list
            // the module returned untouched.
            foreach (byte act in orgActList)
            {
                //1==act && disarmNoSens时无法解锁布防
                if((byte)DevSaBwSens3AwayAct.Disarm == act && disarmNoSens)
                {
                    //Nothing 
                }
                else
                {
                    supportActList.Add(act);
                }
            }

            // Acts without an entry in AwayActDescList are skipped, as in InitCloseActList.
            foreach (byte act in supportActList)
            {
                //查AwayActDescList找到描述
                var actDesc = Sens3ManageViewModel.AwayActDescList.Where((item) => { return item.Act == act; }).Select((item) =>
                {
                    return new Sens3ActItem()
                    {
                        Act = act,
                        Name = item.Name,
                        Desc = item.Desc,
                        Selected = false
                    };
                }).Take(1);
                if (actDesc.Any())
                {
                    AwayActCol.Add(actDesc.First());
                }
            }

            //Default Value
            if(AwayActCol.Any())
            {
                // Runs only when an item is left; otherwise AwayAct keeps its previous value.
                AwayActCol.First().Selected = true;
                AwayAct = AwayActCol.First().Act;
            }

        }
        #endregion //离开时触发动作
        #region 感应停止时间
        /// <summary>
        /// Sliders work in thousandths: a device value n maps to n/1000, so Min 5 gives 0.005.
        /// Every Min and Max pair below uses the same scale.
        /// </summary>
        public double MinStopTmoPercent { get { return (System.Convert.ToDouble(Sens3Mod.CheckStopTmoSecItem.Min) / 1000); } }
        /// <summary>
        /// When Max is not above Min, the upper end becomes Min plus 0.0001; for example, Min and
        /// Max both 5 give 0.005 to 0.0051. This way the upper end always exceeds the lower.
        /// </summary>
        public double MaxStopTmoPercent
        {
            get
            {
                double startValue = MinStopTmoPercent;
                double endValue = System.Convert.ToDouble(Sens3Mod.CheckStopTmoSecItem.Max) / 1000;
                //维保版滑动条默认显示最小值
                if (!(endValue > startValue))
                {
                    return startValue + 0.0001;
                }
                return endValue;
            }
        }
        private string _checkStopTmoSecDesc = null;
        public string ChkStopTmoSecDesc
        {
            get { return _checkStopTmoSecDesc; }
            set
            {
                _checkStopTmoSecDesc = value;
                RaisePropertyChanged("ChkStopTmoSecDesc");
            }
        }
        #endregion //感应停止时间

        #region 停止的临界距离percent
        /// <summary>
        /// RSSI thresholds are handled as magnitudes. The near end comes from RssiThItem.Max (for
        /// example, -40 gives 0.04) and the far end from Min (for example, -90 gives 0.09).
        /// </summary>
        public double NearestRssiPercent { get { return (System.Convert.ToDouble(System.Math.Abs(Sens3Mod.RssiThItem.Max)) / 1000); } }
        /// <summary>
        /// Uses the same widening as the other upper bounds when the far end is not above the near
        /// end.
        /// </summary>
        public double FastestRssiPercent
        {
            get
            {
                double startValue = NearestRssiPercent;
                double endValue = System.Convert.ToDouble(System.Math.Abs(Sens3Mod.RssiThItem.Min)) / 1000;
                //维保版滑动条默认显示最小值
                if (!(endValue > startValue))
                {
                    return startValue + 0.0001;
                }
                return endValue;
            }
        }
        private double _rssiPercent = 0;
        public double RssiPercent
        {
            get { return _rssiPercent; }
            set
            {
                // Clamps into the range from NearestRssiPercent to FastestRssiPercent; with the
                // ends above, 0.02 becomes 0.04 and 0.12 becomes 0.09.
                if (value < NearestRssiPercent)
                { 
                    _rssiPercent = NearestRssiPercent; 
                }
                else if (value > FastestRssiPercent)
                {
                    _rssiPercent = FastestRssiPercent;
                }
                else
                {
                    _rssiPercent = value;
                }
                // Raised after clamping, so bindings read the clamped value. Below, the value goes
                // back to a negative threshold: 0.065 gives 65, then -65, floored as GetConfig saves it.
                // The CalcDistance result is divided by 100 for display, e.g. 250 gives
                // "2.5".
                RaisePropertyChanged("RssiPercent");
                //计算RSSI阈值 = Sens3Mod.RssiThItem
                sbyte rss = System.Convert.ToSByte(0 - System.Convert.ToByte(System.Math.Floor(_rssiPercent * 1000)));
                //根据RSSI阈值，计算临界距离 
                double dist = System.Convert.ToDouble(Sens3ConfigRule.CalcDistance(Sens3Mod, rss)) / 100;
                //设备距离描述
                RssiDesc = string.Format("{0}", dist);
            }
        }
        //复原启动距离至设备默认指标
        public void RestoreRssi()
        {
            // Goes through the RssiPercent setter, so the default is clamped and RssiDesc is
            // recomputed; for example, Default -65 gives 0.065.
            RssiPercent = System.Convert.ToDouble(System.Math.Abs(Sens3Mod.RssiThItem.Default)) / 1000;
        }
        private string _rssiDesc = null;
        public string RssiDesc
        {
            get { return _rssiDesc; }
            set
            {
                _rssiDesc = value;
                RaisePropertyChanged("RssiDesc");
            }
        }
        #endregion //停止的临界距离percent

        #region 感应退出成功发送次数
        public double MinSens3ExitOksSndTmsPer { get { return (System.Convert.ToDouble(Sens3Mod.ExitOksSndTmsItem.Min) / 1000); } }
        /// <summary>
        /// Widens an empty range by 0.0001, as the other upper bounds do.
        /// </summary>
        public double MaxSens3ExitOksSndTmsPer
        {
            get
            {
                double startValue = MinSens3ExitOksSndTmsPer;
                double endValue = System.Convert.ToDouble(Sens3Mod.ExitOksSndTmsItem.Max) / 1000;
                if (!(endValue > startValue))
                {
                    return startValue + 0.0001;
                }
                return endValue;
            }
        }
        private double _sens3ExitOksSndTmsPer = 0;
        /// <summary>
        /// Not clamped. The count text is floored as GetConfig saves it, e.g. 0.0036 gives "3次",
        /// and throws OverflowException above 255.
        /// </summary>
        public double Sens3ExitOksSndTmsPer
        {
            get { return _sens3ExitOksSndTmsPer; }
            set
            {
                _sens3ExitOksSndTmsPer = value;
                RaisePropertyChanged("Sens3ExitOksSndTmsPer");
                //计算发送次数
                byte orgCnt = System.Convert.ToByte(System.Math.Floor(_sens3ExitOksSndTmsPer * 1000));
                Sens3ExitOksSndTmsDesc = string.Format("{0}次", orgCnt);
            }
        }
        //复原退出成功发送次数至设备默认指标
        public void RestoreExitOksSndCnt()
        {
            // Goes through the setter so the count text is refreshed; for example, Default 3 gives
            // 0.003.
            Sens3ExitOksSndTmsPer = System.Convert.ToDouble(Sens3Mod.ExitOksSndTmsItem.Default) / 1000;
        }
        private string _sens3ExitOksSndTmsDesc = null;
        public string Sens3ExitOksSndTmsDesc
        {
            get { return _sens3ExitOksSndTmsDesc; }
            set
            {
                _sens3ExitOksSndTmsDesc = value;
                RaisePropertyChanged("Sens3ExitOksSndTmsDesc");
            }
        }
        #endregion

        #region 启动点火灵敏度percent
        public double MinVbrtSensLvlPercent { get { return (System.Convert.ToDouble(Sens3Mod.VbrtSensLvlItem.Min) / 1000); } }
        public double MaxVbrtSensLvlPercent
        {
            get
            {
                double startValue = MinVbrtSensLvlPercent;
                double endValue = System.Convert.ToDouble(Sens3Mod.VbrtSensLvlItem.Max) / 1000;
                if (!(endValue > startValue))
                {
                    return startValue + 0.0001;
                }
                return endValue;
            }
        }
        private double _vbrtSensLvlPercent = 0;
        /// <summary>
        /// Stores the value without clamping. The level text is the value times 1000, floored, so
        /// 0.0125 gives "12"; a result above 255 makes Convert.ToByte throw OverflowException.
        /// </summary>
        public double VbrtSensLvlPercent
        {
            get { return _vbrtSensLvlPercent; }
            set
            {
                _vbrtSensLvlPercent = value;
                RaisePropertyChanged("VbrtSensLvlPercent");
                //计算VbrtSensLvl
                byte vbrtSensLvl = System.Convert.ToByte(System.Math.Floor(_vbrtSensLvlPercent * 1000));
                VbrtSensLvlDesc = string.Format("{0}", vbrtSensLvl);
            }
        }
        //复原点火灵敏度至设备默认指标
        public void RestoreVbrtSensLvl()
        {
            // Resets through the setter, so VbrtSensLvlDesc follows the default.
            VbrtSensLvlPercent = System.Convert.ToDouble(Sens3Mod.VbrtSensLvlItem.Default) / 1000;
        }
        public string _vbrtSensLvlDesc { get; set; } = null;
        public string VbrtSensLvlDesc
        {
            get { return _vbrtSensLvlDesc; }
            set
            {
                _vbrtSensLvlDesc = value;
                RaisePropertyChanged("VbrtSensLvlDesc");
            }
        }
        #endregion //点火灵敏度percent

        #region 静止触发阈值percent
        public double MinWhlMvSensLvlPercent { get { return (System.Convert.ToDouble(Sens3Mod.WhlMvSensLvlItem.Min) / 1000); } }
        public double MaxWhlMvSensLvlPercent
        {
            get
            {
                double startValue = MinWhlMvSensLvlPercent;
                double endValue = System.Convert.ToDouble(Sens3Mod.WhlMvSensLvlItem.Max) / 1000;
                if (!(endValue > startValue))
                {
                    return startValue + 0.0001;
                }
                return endValue;
            }
        }
        public double _whlMvSensLvlPercent { get; set; } = 0;
        /// <summary>
        /// Uses the same thousandths scale and flooring as VbrtSensLvlPercent, with no clamping in
        /// the setter.
        /// </summary>
        public double WhlMvSensLvlPercent
        {
            get { return _whlMvSensLvlPercent; }
            set
            {
                _whlMvSensLvlPercent = value;
                RaisePropertyChanged("WhlMvSensLvlPercent");
                //计算WhlMvSensLvl
                byte whlMvSensLvl = System.Convert.ToByte(System.Math.Floor(_whlMvSensLvlPercent * 1000));
                WhlMvSensLvlDesc = string.Format("{0}", whlMvSensLvl);
            }
        }
        //复原静止触发阈值至设备默认指标
        public void RestoreWhlMvSensLvl()
        {
            // Resets through the setter, so WhlMvSensLvlDesc follows the default.
            WhlMvSensLvlPercent = System.Convert.ToDouble(Sens3Mod.WhlMvSensLvlItem.Default) / 1000;
        }
        private string _whlMvSensLvlDesc  = null;
        public string WhlMvSensLvlDesc
        {
            get { return _whlMvSensLvlDesc; }
            set
            {
                _whlMvSensLvlDesc = value;
                RaisePropertyChanged("WhlMvSensLvlDesc");
            }
        }
        #endregion //静止触发阈值percent


        /// <summary>
        /// Starts false from the constructor; GetConfig does not read it.
        /// </summary>
        private bool _showAdvanceConfig = false;
        public bool ShowAdvanceConfig
        {
            get { return _showAdvanceConfig; }
            set
            {
                _showAdvanceConfig = value;
                RaisePropertyChanged("ShowAdvanceConfig");
            }
        }
        #endregion  //属性

        #region 方法
        #region 设备配置/配对/设备非当前配置
        /// <summary>
        /// Loads a device config into the bindable state, and the order matters. DisarmNoSense is
        /// set before the lists are built, because its setter rebuilds AwayActCol, and the lists
        /// are built before the config's acts are matched. UpdateSensOpen runs last even when cfg
        /// is null; in that case the displayed values keep their previous state.
        /// </summary>
        public virtual void UpdateFromSens3Cfg(nd.dev.control.Sens3Config cfg)
        {
            // Stored before any adjustment, so Sens3Cfg keeps the object passed in; the config
            // returned by AdjustDevCtrlSens3Cfg replaces only the local cfg.
            sens3Cfg = cfg;

            if(null != cfg)
            {
                //根据设备决定的参数配置范围对配置合法性修正
                if (!Sens3ConfigRule.IsConfigLegal(Sens3Mod, cfg))
                {
                    // A toast tells the user that values were replaced; the config returned on the
                    // next line is the one used for everything below.
                    UiUtil.Toast("部分参数不合法，已调整为默认值");
                    cfg = Sens3ConfigRule.AdjustDevCtrlSens3Cfg(Sens3Mod, cfg); 
                }
                #region 启动后车轮保持静止
                WhlStill = (cfg.WhlStill > 0); 
                #endregion //启动后车轮保持静止

                #region 启动时不检测震动
                NotChkVbrt = (cfg.NotChkVbrt > 0); 
                #endregion //启动时不检测震动

                #region 离开时触发动作
                // Setting this flag already rebuilds the away list; the explicit InitAwayActList
                // below builds it again before cfg.AwayAct is matched.
                DisarmNoSense = cfg.DisarmNoSense > 0;
                #endregion //离开时触发动作

                #region 关闭(启动)简要车辆状态
                //创建action list
                InitCloseActList();

                //load close act
                bool flag = false;
                // Marks the item whose Act equals cfg.CloseAct and clears the rest, overriding the
                // default chosen by InitCloseActList; flag records whether any item matched.
                foreach(Sens3ActItem sact in CloseActCol)
                {
                    if (cfg.CloseAct == sact.Act)
                    {
                        sact.Selected = true;
                        flag = true;
                    }
                    else
                    {
                        sact.Selected = false;
                    }
                }
                //Not match closeAct, then set default value
                if (!flag)
                {
                    // With no match, for example when cfg.CloseAct is not among the listed acts,
                    // the first item is selected instead.
                    CloseActCol.First().Selected = true;
                }
                // Pushes the selection into CloseAct, which also sets the visible parts and
                // CloseActDesc.
                HandleCloseActSelectionChanged();
                
                #endregion //关闭(启动)简要车辆状态

                #region 离开时触发动作
                //创建action list
                InitAwayActList(DisarmNoSense);

                //load disarm &  away act
                flag = false;
                foreach(Sens3ActItem sact in AwayActCol)
                {
                    if(cfg.AwayAct == sact.Act)
                    {
                        sact.Selected = true; 
                        flag = true;
                    }
                    else
                    {
                        sact.Selected = false;
                    }
                }
                //Not match awayAct, then set default value
                if (!flag && AwayActCol.Any())
                {
                    AwayActCol.First().Selected = true;
                }
                // Does the same for AwayAct. When AwayActCol is empty, nothing is selected and
                // AwayAct stays as it was.
                HandleAwayActSelectionChanged();
                #endregion //离开时触发动作

                #region 启动点火灵敏度percent
                // Each slider value is checked against its item's range, replaced by the item
                // default when illegal, then scaled to thousandths; for example, a legal level of
                // 20 gives 0.02.
                byte orgVbrtSensLvl = cfg.VbrtSensLvl;
                //Make sure in right range
                byte adjVbrtSensLvl = Sens3Mod.VbrtSensLvlItem.IsLegal(orgVbrtSensLvl)
                    ? orgVbrtSensLvl : Sens3Mod.VbrtSensLvlItem.Default;
                VbrtSensLvlPercent = System.Convert.ToDouble(adjVbrtSensLvl) / 1000;
                #endregion //启动点火灵敏度percent

                #region 静止触发阈值percent
                byte orgWhlMvSensLvl = cfg.WhlMvSensLvl;
                //Make sure in right range
                byte adjWhlMvSensLvl = Sens3Mod.WhlMvSensLvlItem.IsLegal(orgWhlMvSensLvl)
                    ? orgWhlMvSensLvl : Sens3Mod.WhlMvSensLvlItem.Default;
                WhlMvSensLvlPercent = System.Convert.ToDouble(adjWhlMvSensLvl) / 1000;
                #endregion //静止触发阈值percent

                #region 停止的临界距离percent
                // The signed threshold is stored as a positive fraction, so -70 gives 0.07; the
                // RssiPercent setter then clamps it and refreshes RssiDesc.
                sbyte orgRssi = cfg.StartAvgRssi;
                //Make sure in right range
                sbyte adjRssi = Sens3Mod.RssiThItem.IsLegal(orgRssi) ? orgRssi : Sens3Mod.RssiThItem.Default;
                RssiPercent = System.Convert.ToDouble(System.Math.Abs(adjRssi)) / 1000;
                #endregion //停止的临界距离percent

                #region 感应退出成功发送次数 
                byte orgSnd = cfg.ExitOksSndCnt;
                //Make sure in right range
                byte adjTms = Sens3Mod.ExitOksSndTmsItem.IsLegal(orgSnd) ? orgSnd: Sens3Mod.ExitOksSndTmsItem.Default;
                Sens3ExitOksSndTmsPer = System.Convert.ToDouble(adjTms) / 1000;
                #endregion
            }
            // Also runs for a null cfg, which turns SensOpen off.
            UpdateSensOpen(); 
        }
        /// <summary>
        /// A null summary means none has arrived yet, and both pairing fields show the not-loaded
        /// text. SensOpen is recomputed from the new pairing state afterwards.
        /// </summary>
        public void UpdateBlePairSummary(BtPairSummary summary)
        {
            blePairSummary = summary;
            if(null == summary)
            {
                DevPaired = null;
                DevPairedTotal = null;
            }
            else
            {
                DevPaired = summary.SelfPaired;
                DevPairedTotal = summary.Paired;
            }
            UpdateSensOpen(); 
        }
        /// <summary>
        /// Sensing shows as on only when a config is loaded and DevPaired is exactly true; null or
        /// false turn it off.
        /// </summary>
        protected void UpdateSensOpen()
        {
            if(null == Sens3Cfg || DevPaired != true)
            {
                SensOpen = false;
            }
            else
            {
                // DevPaired is true on this branch, so this always sets SensOpen to true.
                SensOpen = DevPaired.GetValueOrDefault();
            }
        }
        #endregion //设备配置/配对/设备非当前配置

        #region 配置生效
        /// <summary>
        /// Builds a new config from the current properties. Slider fractions are turned back into
        /// bytes by multiplying by 1000 and flooring, and the window fields and CheckStopTmoSec
        /// take the module defaults. StopAvgRssi sits StartStopHys below StartAvgRssi; for example,
        /// -65 with a hysteresis of 5 gives -70, and a result below -128 makes ToSByte throw.
        /// </summary>
        public nd.dev.control.Sens3Config GetConfig()
        {
            byte vbrtSensLvl = System.Convert.ToByte(System.Math.Floor(VbrtSensLvlPercent * 1000));
            byte whlMvSensLvl = System.Convert.ToByte(System.Math.Floor(WhlMvSensLvlPercent * 1000));

            byte disarmNoSense = System.Convert.ToByte(DisarmNoSense ? 1 : 0);
            sbyte rss = System.Convert.ToSByte(0 - System.Convert.ToByte(System.Math.Floor(RssiPercent * 1000)));
            byte exitOksSndCnt = System.Convert.ToByte(System.Math.Floor(Sens3ExitOksSndTmsPer * 1000));
            
            // The two branches differ only in WhlStill and NotChkVbrt. Button start writes
            // WhlStill 0 and NotChkVbrt 1, and every other close act writes 1 and 0; the WhlStill
            // and NotChkVbrt properties loaded from the device are not read here.
            if((byte)DevSaBwSens3CloseAct.OksOSKFire == CloseAct)
            {
               return new nd.dev.control.Sens3Config()
                {
                    WhlStill = 0,
                    NotChkVbrt = 1,
                    DisarmNoSense = disarmNoSense,
                    CloseAct = CloseAct,
                    VbrtSensLvl = vbrtSensLvl,
                    WhlMvSensLvl = whlMvSensLvl,
                    CheckStopTmoSec = Sens3Mod.CheckStopTmoSecItem.Default,
                    StartAvgRssi = rss,
                    StartAvgWndMs = Sens3Mod.StartAvgWndMsItem.Default,
                    StartTailWndMs = Sens3Mod.StartTailWndMsItem.Default,
                    StopAvgRssi = System.Convert.ToSByte(rss - Sens3Mod.StartStopHys),
                    StopAvgWndMs = Sens3Mod.StopAvgWndMsItem.Default,
                    StopTailWndMs = Sens3Mod.StopTailWndMsItem.Default,
                    AwayAct = AwayAct,
                    ExitOksSndCnt = exitOksSndCnt
                };
            }
            else
            {
                return new nd.dev.control.Sens3Config()
                {
                    WhlStill = 1,
                    NotChkVbrt = 0,
                    DisarmNoSense = disarmNoSense,
                    CloseAct = CloseAct,
                    VbrtSensLvl = vbrtSensLvl,
                    WhlMvSensLvl = whlMvSensLvl,
                    CheckStopTmoSec = Sens3Mod.CheckStopTmoSecItem.Default,
                    StartAvgRssi = rss,
                    StartAvgWndMs = Sens3Mod.StartAvgWndMsItem.Default,
                    StartTailWndMs = Sens3Mod.StartTailWndMsItem.Default,
                    StopAvgRssi = System.Convert.ToSByte(rss - Sens3Mod.StartStopHys),
                    StopAvgWndMs = Sens3Mod.StopAvgWndMsItem.Default,
                    StopTailWndMs = Sens3Mod.StopTailWndMsItem.Default,
                    AwayAct = AwayAct,
                    ExitOksSndCnt = exitOksSndCnt
                };
            }
        }
        #endregion //配置生效
        #region 属性改变
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invokes handlers synchronously on the caller's thread; with no subscribers the call does
        /// nothing.
        /// </summary>
        protected void RaisePropertyChanged(string field)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
        #endregion 属性改变
        #endregion //方法
    }
}
