/*
 * Edits an OSK configuration. UpdateCfg shows a toast when the input fails OSKMod.IsLegal, always
 * passes it through AdjustCfg, and spreads the result into an arm/disarm choice, a send count and
 * a disarm-effect time. The send count is held as count divided by 1000 in OffSndTmsPer, and its
 * setter also refreshes the OffSndTmsDesc text. GetCfg reverses that scaling and packs everything
 * into a configuration based on GetDefault.
 */
using ns.protocol.xdev;
using ns.protocol.xdev.sabw.osk;
using System;
using System.ComponentModel;
using System.Linq;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;

namespace garsator.app.elsalin.ViewModel.Property
{
    public class OSKCfgViewModel : INotifyPropertyChanged
    {
        protected DevViewModel devViewModel;
        public DevViewModel DevVm => devViewModel;
        public OSKCfgViewModel(DevViewModel devVm,DevSaBwOSKCfg c)
        {
            this.devViewModel = devVm;
            UpdateCfg(c);
        }

        protected void UpdateCfg(DevSaBwOSKCfg c)
        {
            if (!DevVm.DevInfo.OSKMod.IsLegal(c))
            {
                UiUtil.Toast("部分参数不合法，已调整为默认值", null, true);
            }
            // Adjustment runs even for legal input, so the properties always come from AdjustCfg's
            // result.
            var adjustedCfg = DevVm.DevInfo.OSKMod.AdjustCfg(c);
            if(1 == adjustedCfg.OffToWorkState)
            {
                this.ArmStateSelected = true;
                this.DisarmStateSelected = false;
            }
            else
            {
                this.ArmStateSelected = false;
                this.DisarmStateSelected = true;
            }
            // The count is extracted from a packed byte by GetSndCnt and scaled down. For example,
            // 3 becomes OffSndTmsPer 0.003.
            byte offSndCnt= DevSaBwOSKCfg.GetSndCnt(adjustedCfg.OffRsv4bhSndCnt4bl);
            this.OffSndTmsPer = Convert.ToDouble(offSndCnt) / 1000;
            this.DisarmEfctSec = string.Format("{0}",adjustedCfg.DisarmEfctSec);
        }

        public DevSaBwOSKCfg GetCfg()
        {
            DevSaBwOSKCfg c = DevSaBwOSKCfg.GetDefault();
            // Arm is checked here, so when both selections are false the state is 2. This is the
            // opposite outcome from the NFC and key view models.
            if (this.ArmStateSelected)
            {
                c.OffToWorkState = 1;
            }
            else
            {
                c.OffToWorkState = 2;
            }
            // Scaling back: 0.003 * 1000 gives 3.0000000000000004 in double arithmetic, which
            // Convert.ToByte rounds to 3. Any product above 255 makes Convert.ToByte throw
            // OverflowException.
            byte offSndCnt = Convert.ToByte(this.OffSndTmsPer * 1000);
            // SetSndCnt takes the default configuration's packed byte and returns it with the
            // count merged in.
            c.OffRsv4bhSndCnt4bl= DevSaBwOSKCfg.SetSndCnt(c.OffRsv4bhSndCnt4bl, offSndCnt);
            // Unparsable text sends 0 seconds. Unlike the auto-lock seconds, no range check or
            // toast is applied.
            if(!ushort.TryParse(this.DisarmEfctSec,out ushort disarmEfctSec))
            {
                disarmEfctSec = 0;
            }
            c.DisarmEfctSec = disarmEfctSec;

            return c;
        }

        public void RestoreSndTms()
        {
            OffSndTmsPer = Convert.ToDouble(DevVm.DevInfo.OSKMod.SndTmsRange.Default) / 1000;
        }

        public void RestoreDisarmEfctSec()
        {
            DisarmEfctSec = string.Format("{0}", DevVm.DevInfo.OSKMod.DisarmEfctSecRange.Default);
        }

        protected bool _armStateSelected;
        public bool ArmStateSelected
        {
            get { return _armStateSelected; }
            set { _armStateSelected = value;RaisePropertyChanged("ArmStateSelected"); }
        }
        protected bool _disarmStateSelected;
        public bool DisarmStateSelected
        {
            get { return _disarmStateSelected; }
            set { _disarmStateSelected = value;RaisePropertyChanged("DisarmStateSelected"); }
        }
        /// <summary>
        /// The slider bounds use the same divide-by-1000 scaling as the stored value, so they
        /// compare directly with OffSndTmsPer.
        /// </summary>
        public double MinOffSndTmsPer => Convert.ToDouble(DevVm.DevInfo.OSKMod.SndTmsRange.Min) / 1000;
        public double MaxOffSndTmsPer => Convert.ToDouble(DevVm.DevInfo.OSKMod.SndTmsRange.Max) / 1000;
        protected double _offSndTmsPer;
        public double OffSndTmsPer
        {
            get { return _offSndTmsPer; }
            set
            {
                _offSndTmsPer = value;
                RaisePropertyChanged("OffSndTmsPer");
                // The description shows the whole count, for example 0.005 gives "5次". The same
                // rounding and overflow rule as in GetCfg applies.
                byte offSndTms = Convert.ToByte(_offSndTmsPer*1000);
                OffSndTmsDesc = string.Format("{0}次", offSndTms);
            }
        }
        protected string _offSndTmsDesc;
        public string OffSndTmsDesc
        {
            get { return _offSndTmsDesc; }
            set { _offSndTmsDesc = value;RaisePropertyChanged("OffSndTmsDesc"); }
        }

        protected string _disarmEfctSec;
        public string DisarmEfctSec
        {
            get { return _disarmEfctSec; }
            set { _disarmEfctSec = value; RaisePropertyChanged("DisarmEfctSec"); }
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
