/*
 * Maps a device's key configuration (DevSaBwMKeyCfg) to an enable switch and a pair of mutually
 * exclusive arm and disarm choices. GetCfg packs them back. Unlike the auto-lock, NFC and OSK view
 * models, the constructor applies the incoming configuration without a legality check or toast.
 */
using ns.protocol.xdev;
using ns.protocol.xdev.sabw.mkey;
using ns.protocol.xdev.sabw.osk;
using System.ComponentModel;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;

namespace garsator.app.elsalin.ViewModel.Property
{
    public class MKeyCfgViewModel : INotifyPropertyChanged
    {
        protected DevViewModel devViewModel;
        public DevViewModel DevVm => devViewModel;
        public MKeyCfgViewModel(DevViewModel devVm, DevSaBwMKeyCfg cfg)
        {
            this.devViewModel = devVm;
            this.En = DevSaBwMKeyFlg.GetEn(cfg.Flg);
            // Only state 2 selects disarm. State 1 and any other value, including 0, fall through
            // to arm, so the two selections always start as exact opposites.
            if (2 == cfg.MKOffToState)
            {
                this.DisarmStateSelected = true;
                this.ArmStateSelected = false;
            }
            else
            {
                this.ArmStateSelected = true;
                this.DisarmStateSelected = false;
            }
        }

        /// <summary>
        /// Starts from GetDefault so that fields without a property keep their default values. Flg
        /// is then rebuilt from zero and carries only the enable bit.
        /// </summary>
        public DevSaBwMKeyCfg GetCfg()
        {
            DevSaBwMKeyCfg mkeyCfg = DevSaBwMKeyCfg.GetDefault();
            mkeyCfg.Flg = 0;
            mkeyCfg.Flg = DevSaBwMKeyFlg.SetEn(mkeyCfg.Flg, this.En);
            // Disarm is checked first. When both selections are false, the state is written as 1,
            // the arm value.
            if (this.DisarmStateSelected)
            {
                mkeyCfg.MKOffToState = 2;
            }
            else
            {
                mkeyCfg.MKOffToState = 1;
            }

            return mkeyCfg;
        }

        protected void UpdateLockToStateDesc()
        {
            if (_armStateSelected)
            {
                LockToStateDesc = "锁车模式";

                return;
            }
            if (_disarmStateSelected)
            {
                LockToStateDesc = "解锁模式";

                return;
            }
            LockToStateDesc = "发生错误";
        }

        protected bool _en;
        public bool En
        {
            get { return _en; }
            set { _en = value; RaisePropertyChanged("En"); }
        }
        protected bool _armStateSelected;
        public bool ArmStateSelected
        {
            get { return _armStateSelected; }
            set { _armStateSelected = value; RaisePropertyChanged("ArmStateSelected"); }
        }
        protected bool _disarmStateSelected;
        public bool DisarmStateSelected
        {
            get { return _disarmStateSelected; }
            set { _disarmStateSelected = value; RaisePropertyChanged("DisarmStateSelected"); }
        }

        protected string _lockToStateDesc;

        public string LockToStateDesc
        {
            get { return _lockToStateDesc; }
            set { _lockToStateDesc = value; RaisePropertyChanged("LockToStateDesc"); }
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
