/*
 * Converts a device's tone-volume settings between raw byte values and slider fractions, and back.
 * The constructor turns bytes into fractions in the range 0 to 1, and GetToneVol multiplies the
 * current fractions by 100 to rebuild the struct. Every fraction setter also writes a matching
 * percent string. The Restore, silence and default methods just set fractions, and those setters
 * handle the text and notifications. The key-action volume has its own scale, from 0 to 0.10.
 */
using System;
using System.ComponentModel;
using ns.tellania.xdevdata;
using ns.protocol.xdev.sabw;
using ns.proxy.xdevdata;

namespace garsator.app.elsalin.ViewModel.Property
{
    public class WorkStateVolSetViewModel: INotifyPropertyChanged
    {
        public WorkStateVolSetViewModel(DevSaBwWorkStateToneVol vol)
        {
            // Taking % 101 folds any byte into 0 to 100 before dividing. A raw 80 gives 0.8, while
            // an out-of-range 150 gives 49 and then 0.49.
            EnterArmVolPer = Convert.ToDouble(vol.EnterArmVol % 101) / 100;

            // Only the pre-alarm byte is read. GetToneVol later writes the same fraction to both
            // alarm fields.
            AlmVolPer = Convert.ToDouble(vol.PreAlmVol % 101) / 100;

            EnterDisarmVolPer = Convert.ToDouble(vol.EnterDisarmVol % 101) / 100;

            EnterOksVolPer = Convert.ToDouble(vol.EnterOksVol % 101) / 100;

            // Taking % 11 keeps this value in 0 to 10, so the fraction is 0 to 0.10. This matches
            // MinOSKActVolPer and MaxOSKActVolPer. A raw 7 gives 0.07.
            OSKActVolPer = Convert.ToDouble(vol.OSKActVol % 11) / 100;
        }

        public DevSaBwWorkStateToneVol GetToneVol()
        {
            // The struct is declared without new, so the compiler requires every field to be
            // assigned below before it is returned. A field added to the struct needs a line here.
            DevSaBwWorkStateToneVol vol;

            // Convert.ToByte rounds to the nearest whole number, so a slider value of 0.456 gives
            // 45.6 and then 46. Any fraction above about 2.55, or below about -0.005, makes it
            // throw OverflowException.
            vol.EnterArmVol = Convert.ToByte(EnterArmVolPer * 100);

            vol.PreAlmVol = Convert.ToByte(AlmVolPer * 100);

            // The counting-alarm volume has no slider of its own and always follows AlmVolPer.
            vol.CntAlmVol = Convert.ToByte(AlmVolPer * 100);

            vol.EnterDisarmVol = Convert.ToByte(EnterDisarmVolPer * 100);

            vol.EnterOksVol = Convert.ToByte(EnterOksVolPer * 100);

            // These four fields are written as fixed values. They are not taken from
            // EnterMKTofVolPer or OSKOffVolPer.
            vol.SensExitOksVol = 100;

            vol.CallVol = 100;

            vol.EnterMkTofVol = 50;

            vol.OSKOffVol = 100;

            vol.OSKActVol = Convert.ToByte(OSKActVolPer * 100);

            return vol;
        }

        public void RestoreEnterArmVol()
        {
            EnterArmVolPer = 1;
        }

        public void RestoreAlmVol()
        {
            AlmVolPer = 1;
        }

        public void RestoreEnterDisarmVol()
        {
            EnterDisarmVolPer = 1;
        }

        public void RestoreEnterOksVol()
        {
            EnterOksVolPer = 1;
        }

        public void RestoreOSKActVol()
        {
            // The default key-action level is 5 on its 0 to 10 scale, that is, a fraction of 0.05.
            OSKActVolPer = Convert.ToDouble(5) / 100;
        }

        /// <summary>
        /// Sets every volume that a slider controls to zero. The fixed fields in GetToneVol are not
        /// affected.
        /// </summary>
        public void SetAllSilence()
        {
            EnterArmVolPer = 0;

            AlmVolPer = 0;

            EnterDisarmVolPer = 0;

            EnterOksVolPer = 0;

            OSKActVolPer = 0;
        }

        /// <summary>
        /// Applies each Restore method, so four volumes go to 100 and the key-action volume goes to
        /// 5.
        /// </summary>
        public void SetAllDefault()
        {
            RestoreEnterArmVol();

            RestoreAlmVol();

            RestoreEnterDisarmVol();

            RestoreEnterOksVol();

            RestoreOSKActVol();
        }

        private double _enterArmVolPer { get; set; }
        public double EnterArmVolPer
        {
            get => _enterArmVolPer;
            set
            {
                _enterArmVolPer = value;
                RaisePropertyChanged("EnterArmVolPer");

                // The text is the fraction times 100, rounded to a byte. A value of 0.8 shows
                // "80", and a value that overflows a byte throws here, inside the setter.
                EnterArmVolDesc = String.Format("{0}", Convert.ToByte(value * 100));
            }
        }

        private string _enterArmVolDesc { get; set; }
        public string EnterArmVolDesc
        {
            get => _enterArmVolDesc;
            set
            {
                _enterArmVolDesc = value;
                RaisePropertyChanged("EnterArmVolDesc");
            }
        }

        private double _almVolPer { get; set; }
        public double AlmVolPer
        {    
            get => _almVolPer;
            set
            {
                _almVolPer= value;
                RaisePropertyChanged("AlmVolPer");

                AlmVolDesc = String.Format("{0}", Convert.ToByte(value * 100));
            }       
        }

        private string _almVolDesc { get; set; }
        public string AlmVolDesc
        {
            get =>_almVolDesc;
            set
            {
                _almVolDesc = value;
                RaisePropertyChanged("AlmVolDesc");
            }
        }

        private double _enterDisarmVolPer { get; set; }
        public double EnterDisarmVolPer
        {
            get => _enterDisarmVolPer;
            set
            {
                _enterDisarmVolPer = value;
                RaisePropertyChanged("EnterDisarmVolPer");

                EnterDisarmVolDesc = String.Format("{0}", Convert.ToByte(value * 100));
            }
        }

        private string _enterDisarmVolDesc { get; set; }
        public string EnterDisarmVolDesc
        {
            get => _enterDisarmVolDesc;
            set
            {
                _enterDisarmVolDesc = value;
                RaisePropertyChanged("EnterDisarmVolDesc");
            }
        }

        private double _enterOksVolPer { get; set; }
        public double EnterOksVolPer
        {
            get => _enterOksVolPer;
            set
            {
                _enterOksVolPer = value;
                RaisePropertyChanged("EnterOksVolPer");

                EnterOksVolDesc = String.Format("{0}", Convert.ToByte(value * 100));
            }
        }

        private string _enterOksVolDesc { get; set; }
        public string EnterOksVolDesc
        {
            get => _enterOksVolDesc;
            set
            {
                _enterOksVolDesc = value;
                RaisePropertyChanged("EnterOksVolDesc");
            }
        }

        private double _enterMKTofVolPer { get; set; }
        public double EnterMKTofVolPer
        {
            get => _enterMKTofVolPer;
            set
            {
                _enterMKTofVolPer = value;
                RaisePropertyChanged("EnterMKTofVolPer");

                EnterMKTofVolDesc = String.Format("{0}", Convert.ToByte(value * 100));
            }
        }

        private string _enterMKTofVolDesc { get; set; }
        public string EnterMKTofVolDesc
        {
            get => _enterMKTofVolDesc;
            set
            {
                _enterMKTofVolDesc = value;
                RaisePropertyChanged("EnterMKTofVolDesc");
            }
        }

        private double _oskOffVolPer { get; set; }
        public double OSKOffVolPer
        {
            get => _oskOffVolPer;
            set
            {
                _oskOffVolPer = value;
                RaisePropertyChanged("OSKOffVolPer");

                OSKOffVolDesc = String.Format("{0}", Convert.ToByte(value * 100));
            }
        }

        private string _oskOffVolDesc { get; set; }
        public string OSKOffVolDesc
        {
            get => _oskOffVolDesc;
            set
            {
                _oskOffVolDesc = value;
                RaisePropertyChanged("OSKOffVolDesc");
            }
        }

        /// <summary>
        /// The slider bounds for the key-action volume are exposed as properties so a view can bind
        /// to them.
        /// </summary>
        public double MinOSKActVolPer
        {
            get => 0;
        }

        public double MaxOSKActVolPer
        {
            get => Convert.ToDouble(10) / 100;
        }

        private double _oskActVolPer { get; set; }
        public double OSKActVolPer
        {
            get => _oskActVolPer;
            set
            {
                _oskActVolPer = value;
                RaisePropertyChanged("OSKActVolPer");

                // On this scale the text reads from 0 to 10. A value of 0.05 shows "5".
                OSKActVolDesc = String.Format("{0}", Convert.ToByte(value * 100));
            }
        }

        private string _oskActVolDesc { get; set; }
        public string OSKActVolDesc
        {
            get => _oskActVolDesc;
            set
            {
                _oskActVolDesc = value;
                RaisePropertyChanged("OSKActVolDesc");
            }
        }

        #region Impl INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(String field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
                 
        }
        #endregion
    }
}
