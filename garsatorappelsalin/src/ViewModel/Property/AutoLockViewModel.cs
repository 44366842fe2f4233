/*
 * Holds the editable auto-lock settings for one device. The constructor takes a DevSaBwAutoLockCfg
 * and repairs it through the device's AutoLockMod when it is not legal. It then spreads the flags
 * and seconds into bindable properties. The seconds are kept as text so an entry field can bind
 * them. GetCfg parses, range-checks and packs the properties back into a new configuration, and
 * RestoreSec resets the text to the module default.
 */
using ns.protocol.xdev;
using ns.protocol.xdev.sabw.AutoLock;
using ns.protocol.xdev.sabw.mkey;
using System.ComponentModel;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.ViewModel.Property
{
    public class AutoLockViewModel:INotifyPropertyChanged
    {
        protected DevViewModel devViewModel;
        public DevViewModel DevVm => devViewModel;
        public AutoLockViewModel(DevViewModel vm,DevSaBwAutoLockCfg c)
        {
            this.devViewModel = vm;
            UpdateCfg(c);
        }

        /// <summary>
        /// A failed IsLegal check shows one toast, and the properties are then filled from the
        /// adjusted copy rather than from the rejected input.
        /// </summary>
        protected void UpdateCfg(DevSaBwAutoLockCfg c)
        {
            DevSaBwAutoLockCfg adjustedCfg = c;
            if (!DevVm.DevInfo.AutoLockMod.IsLegal(adjustedCfg))
            {
                UiUtil.Toast("部分参数不合法，已调整为默认值", null, true);
                adjustedCfg = DevVm.DevInfo.AutoLockMod.AdjustCfg(adjustedCfg);
            }
            this.OksEn = DevSaBwAutoLockCfgFlg.GetOksEn(adjustedCfg.Flg);
            this.DisarmEn = DevSaBwAutoLockCfgFlg.GetDisarmEn(adjustedCfg.Flg);
            // Seconds become text, for example 30 becomes "30". That text then goes through the
            // Sec setter's numeric check.
            this.Sec = string.Format("{0}", adjustedCfg.Sec);
        }

        /// <summary>
        /// Builds the outgoing configuration from scratch. Any field or flag bit of the received
        /// configuration that no property mirrors is dropped.
        /// </summary>
        public DevSaBwAutoLockCfg GetCfg()
        {
            // Null text is mapped to empty so TryParse fails cleanly. Letters, negatives and
            // values above 65535 also fail, and in each case the module default is used.
            if (!ushort.TryParse(this.Sec??"",out ushort sec))
            {
                UiUtil.Toast(string.Format("时长必须是数字，范围:{0}-{1}", this.SecMin, this.SecMax), null, true);
                sec = DevVm.DevInfo.AutoLockMod.SecRange.Default;
            }
            // The Sec setter only checks that the text is numeric, so the Min–Max range is
            // enforced here. For example, "5" against a range of 10–300 shows a toast and the
            // default is sent.
            if (!DevVm.DevInfo.AutoLockMod.SecRange.IsLegal(sec))
            {
                UiUtil.Toast(string.Format("时长必须是数字，范围:{0}-{1}", this.SecMin, this.SecMax), null, true);
                sec = DevVm.DevInfo.AutoLockMod.SecRange.Default;
            }
            DevSaBwAutoLockCfg c = default;
            c.Flg = 0;
            c.Flg = DevSaBwAutoLockCfgFlg.SetOksEn(c.Flg, this.OksEn);
            c.Flg = DevSaBwAutoLockCfgFlg.SetDisarmEn(c.Flg, this.DisarmEn);
            // The NoBleClnt bit is set on every configuration built here, whatever the device
            // reported.
            c.Flg = DevSaBwAutoLockCfgFlg.SetNoBleClnt(c.Flg, true);
            c.Sec = sec;
            c.Rsv0 = 0;
            c.Rsv1 = 0;

            return c;
        }

        public void RestoreSec()
        {
            Sec = string.Format("{0}", DevVm.DevInfo.AutoLockMod.SecRange.Default);
        }

        protected bool _oksEn;
        public bool OksEn
        {
            get { return _oksEn; }
            set { _oksEn = value;RaisePropertyChanged("OksEn"); }
        }
        protected bool _disarmEn;
        public bool DisarmEn
        {
            get { return _disarmEn; }
            set { _disarmEn = value;RaisePropertyChanged("DisarmEn"); }
        }

        public ushort SecMin => DevVm.DevInfo.AutoLockMod.SecRange.Min;
        public ushort SecDft => DevVm.DevInfo.AutoLockMod.SecRange.Default;
        public ushort SecMax => DevVm.DevInfo.AutoLockMod.SecRange.Max;

        protected string _sec;

        public string Sec
        {
            get { return _sec; }
            set
            {
                // Rejected text (empty, letters, negative or above 65535) is replaced by the
                // default text. The change is still raised so that a bound field redraws with the
                // replacement instead of keeping the typed text.
                if (!ushort.TryParse(value, out ushort tmp)){
                    UiUtil.Toast(string.Format("时长必须是数字，范围:{0}-{1}", this.SecMin, this.SecMax), null, true);
                    _sec = string.Format("{0}", SecDft);
                    RaisePropertyChanged("Sec");

                    return;
                }
                _sec = value;RaisePropertyChanged("Sec");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
    }
}
