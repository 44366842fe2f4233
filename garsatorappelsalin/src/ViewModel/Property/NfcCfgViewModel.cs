/*
 * Presents an NFC configuration as two mutually exclusive arm and disarm choices. The constructor
 * checks the incoming configuration against NfcMod and adjusts it if needed, with a toast. GetCfg
 * writes the choice back as state 1 or 2.
 */
using ns.protocol.xdev;
using ns.protocol.xdev.sabw.nfc;
using System.ComponentModel;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;

namespace garsator.app.elsalin.ViewModel.Property
{
    public class NfcCfgViewModel:INotifyPropertyChanged
    {
        protected DevViewModel devViewModel;
        public DevViewModel DevVm => devViewModel;
        public NfcCfgViewModel(DevViewModel vm,DevSaBwNfcCfg c)
        {
            this.devViewModel = vm;
            UpdateCfg(c);
        }

        protected void UpdateCfg(DevSaBwNfcCfg c)
        {
            DevSaBwNfcCfg adjustedCfg = c;
            if (!DevVm.DevInfo.NfcMod.IsLegal(adjustedCfg))
            {
                UiUtil.Toast("部分参数不合法，已调整为默认值", null, true);
                adjustedCfg = DevVm.DevInfo.NfcMod.AdjustCfg(adjustedCfg);
            }
            // State 1 maps to arm and every other value maps to disarm. This is the reverse
            // fallback of the key view model.
            if (1 == adjustedCfg.OffToWorkState)
            {
                this.ArmStateSelected = true;
                this.DisarmStateSelected = false;
            }
            else
            {
                this.ArmStateSelected = false;
                this.DisarmStateSelected = true;
            }
        }

        public DevSaBwNfcCfg GetCfg()
        {
            // The struct is declared without new, so C# requires every field to be assigned below
            // before it is returned. A field added to DevSaBwNfcCfg needs a line here or this will
            // not compile.
            DevSaBwNfcCfg nfcCfg;
            // Flg is always sent as zero, whatever flags were received.
            nfcCfg.Flg = 0;
            // When both selections are false, this writes 1 (arm).
            nfcCfg.OffToWorkState = this.DisarmStateSelected ? (byte)2 : (byte)1;
            nfcCfg.Rsv0 = 0;
            nfcCfg.Rsv1 = 0;

            return nfcCfg;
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
