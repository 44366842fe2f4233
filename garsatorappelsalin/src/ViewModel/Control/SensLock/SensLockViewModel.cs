/*
 * Holds the editable settings of a sensor-lock configuration for data binding: three on/off flags,
 * a stop timeout and a signal-strength threshold. UpdateFromSensLockCfg loads a
 * DevCtrlSensLockCfg, clamping the timeout to 0.02–0.05 and the threshold magnitude to 0.7–1.0.
 * GetConfig builds a new DevCtrlSensLockCfg from the current values plus fixed constants. The
 * percent properties cascade through their setters, and every step raises PropertyChanged:
 * StopTmoPercent drives AutoChkStopSec and its text, and RssiPercent drives RssiTh and its
 * distance text.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using ns.tellania.xdevdata.dev.control;
using ns.lib.common;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev.Control.SensLock;
using garsator.app.elsalin.Lang;
using Xamarin.Forms;

namespace garsator.app.elsalin.ViewModel.Control.SensLock
{
    public class SensLockViewModel: INotifyPropertyChanged
    {
        protected IMyLog Logger;
        private bool _autoLock { get; set; }

        public bool AutoLock
        {
            get => _autoLock;
            set
            {
                this._autoLock = value;
                this.RaisePropertyChanged("AutoLock");
            }
        }

        private bool _vbrtInact { get; set; }

        public bool VbrtInact
        {
            get => _vbrtInact;
            set
            {
                this._vbrtInact = value;
                this.RaisePropertyChanged("VbrtInact");
            }
        }

        private bool _whlStill { get; set; }

        public bool WhlStill
        {
            get => _whlStill;
            set
            {
                this._whlStill = value;
                this.RaisePropertyChanged("WhlStill");
            }
        }
        

        /// <summary>
        /// Lower bound for StopTmoPercent, written only by UpdateFromSensLockCfg as 0.02, which is
        /// 2 seconds after the ×100 in the StopTmoPercent setter.
        /// </summary>
        private double _minStopTmoPercent;
        public double MinStopTmoPercent
        {
            get => _minStopTmoPercent;
        }

        /// <summary>
        /// Upper bound, 0.05, which is 5 seconds after the same ×100.
        /// </summary>
        private double _maxStopTmoPercent;
        public double MaxStopTmoPercent
        {
            get => _maxStopTmoPercent;
        }

        private double _autoChkStopPercent { get; set; }
        /// <summary>
        /// The timeout is held as seconds/100. This setter does not clamp; the 0.02–0.05 bounds are
        /// applied only in UpdateFromSensLockCfg. Convert.ToByte rounds to the nearest whole
        /// number, so 0.03 gives 3 even if the product comes out as 3.0000000000000004, and a value
        /// outside 0–2.55 throws OverflowException.
        /// </summary>
        public double StopTmoPercent
        {
            get => _autoChkStopPercent;
            set
            {
                this._autoChkStopPercent = value;
                this.RaisePropertyChanged("StopTmoPercent");
                AutoChkStopSec = Convert.ToByte(_autoChkStopPercent * 100);
            }
        }

        private byte _autoChkStopSec { get; set; }
        /// <summary>
        /// Setting this rewrites ChkStopTmoSecDesc, e.g. 3 becomes "3" followed by the localized
        /// XResource.Second text.
        /// </summary>
        public byte AutoChkStopSec
        {
            get => _autoChkStopSec;
            set
            {
                this._autoChkStopSec = value;
                this.RaisePropertyChanged("AutoChkStopSec");
                ChkStopTmoSecDesc = $"{_autoChkStopSec}{XResource.Second}";
            }
        }

        private string _checkStopTmoSecDesc { get; set; }
        public string ChkStopTmoSecDesc
        {
            get => _checkStopTmoSecDesc;
            set
            {
                this._checkStopTmoSecDesc = value;
                this.RaisePropertyChanged("ChkStopTmoSecDesc");
                
            }
        }

        /// <summary>
        /// Clamp floor for RssiPercent: the magnitude of -70 over 100, i.e. 0.7.
        /// </summary>
        private double _nearestRssiPercent = Convert.ToDouble(System.Math.Abs((sbyte)(-70))) / 100;
        public double NearestRssiPercent
        {
            get => _nearestRssiPercent;
            set
            {
                this._nearestRssiPercent = value;
                this.RaisePropertyChanged("NearestRssiPercent");
            }
        }

        /// <summary>
        /// Clamp ceiling: |-100|/100 = 1.0. Changing this or NearestRssiPercent moves the range
        /// RssiPercent clamps to, but it does not re-clamp the value already stored.
        /// </summary>
        private double _fastestRssiPercent = Convert.ToDouble(System.Math.Abs((sbyte)(-100))) / 100;
        public double FastestRssiPercent
        {
            get => _fastestRssiPercent;
            set
            {
                this._fastestRssiPercent = value;
                this.RaisePropertyChanged("FastestRssiPercent");
            }
        }
     
        /// <summary>
        /// Initial magnitude 0.8, the same value RestoreRssi uses. As a field initializer it
        /// bypasses the setter, so RssiTh and RssiDesc are filled only once RssiPercent is
        /// assigned.
        /// </summary>
        private double _rssiPercent = Convert.ToDouble(System.Math.Abs((sbyte)(-80))) / 100;

        public double RssiPercent
        {
            get => _rssiPercent;
            set
            {
                // Clamps into [NearestRssiPercent, FastestRssiPercent] before storing, then turns
                // the magnitude into a negative threshold: 0.85 → 85 → RssiTh -85; 0.5 → raised to
                // 0.7 → -70.
                if (value < NearestRssiPercent)
                {
                    _rssiPercent = NearestRssiPercent;
                }
                else if(value > FastestRssiPercent)
                {
                    _rssiPercent = FastestRssiPercent;
                }
                else
                {
                    _rssiPercent = value;
                }
                
                this.RaisePropertyChanged("RssiPercent");
                byte r = Convert.ToByte(_rssiPercent * 100);
                RssiTh = Convert.ToSByte(0 - r);
            }
        }

        
        private sbyte _rssiTh { get; set; }
        public sbyte RssiTh 
        {
            get=>_rssiTh;
            set
            {

                _rssiTh = value;
                this.RaisePropertyChanged("RssiTh");

                // The threshold goes through SensLockConfigRule.CalcDistance, is divided by 100
                // and is shown with one decimal plus the 米 suffix; a CalcDistance result of 250
                // displays as 2.5米.
                double d = SensLockConfigRule.CalcDistance(value)/100d;
                string desc = d.ToString("0.0");
                
                this.RssiDesc = desc + "米";

            }
        }
        
        
        private string _rssiDesc { get; set; }
        public string RssiDesc 
        {
            get=>_rssiDesc;
            set
            {
                this._rssiDesc = value;
                this.RaisePropertyChanged("RssiDesc");
            }
        }
        
        /// <summary>
        /// Only delegates to UpdateFromSensLockCfg, so the stop-timeout bounds are set by the time
        /// construction finishes.
        /// </summary>
        public SensLockViewModel( DevCtrlSensLockCfg cfg)
        {
            UpdateFromSensLockCfg(cfg);
        }

        public void UpdateFromSensLockCfg(DevCtrlSensLockCfg cfg)
        {
            // Flags are true for any nonzero byte. VbrtInact is set to true whatever cfg holds.
            AutoLock = cfg.AutoLock > 0;
            VbrtInact = true;
            WhlStill = cfg.WhlStill > 0;

            _minStopTmoPercent = Convert.ToDouble((byte)2) / 100;
            _maxStopTmoPercent = Convert.ToDouble((byte)5) / 100;
            // Example: CheckStopTmoSec 10 → 0.10 → capped at 0.05 → AutoChkStopSec 5; 0 → 0.02 → 2
            // seconds. The bounds are assigned just above, so the comparisons see 0.02 and 0.05 on
            // every call.
            double stopTotPercent = Convert.ToDouble(cfg.CheckStopTmoSec) / 100;
            stopTotPercent = stopTotPercent < MinStopTmoPercent ? MinStopTmoPercent : stopTotPercent;
            stopTotPercent = stopTotPercent > MaxStopTmoPercent ? MaxStopTmoPercent : stopTotPercent;
            StopTmoPercent = stopTotPercent;

            // Thresholds are stored as negatives, so their magnitude is used: -90 → 0.9 and is
            // kept; -60 → 0.6 → raised to 0.7. The RssiPercent setter then clamps again with the
            // same bounds.
            double rssiPercent = Convert.ToDouble(System.Math.Abs(cfg.RssiTh))/100;
            rssiPercent = rssiPercent < NearestRssiPercent? NearestRssiPercent : rssiPercent;
            rssiPercent = rssiPercent > FastestRssiPercent? FastestRssiPercent : rssiPercent;
            RssiPercent = rssiPercent;
        }

        /// <summary>
        /// Resets the timeout to 0.03, i.e. 3 seconds through the StopTmoPercent cascade.
        /// </summary>
        public void RestoreCheckStopTmoSec()
        {
            StopTmoPercent = Convert.ToDouble((byte)3) / 100;
        }
        /// <summary>
        /// Resets the threshold magnitude to 0.8, which gives RssiTh -80.
        /// </summary>
        public void RestoreRssi()
        {
            RssiPercent = Convert.ToDouble(System.Math.Abs((sbyte)(-80))) / 100;
        }

        /// <summary>
        /// Booleans become 1 or 0. CheckStopTmoSec is recomputed from StopTmoPercent the same way
        /// AutoChkStopSec is, and RssiTh is copied. The remaining fields get fixed values rather
        /// than those of the loaded configuration.
        /// </summary>
        public DevCtrlSensLockCfg GetConfig()
        {
            return new DevCtrlSensLockCfg()
            {
                AutoLock = (byte)(AutoLock? 1: 0),
                VbrtInact = (byte)(VbrtInact?1:0),
                VbrtSamPeroidMs = 900,
                VbrtSensLvl = 1,
                WhlStill = (byte)(WhlStill?1:0),
                WhlMvSensLvl = 2,
                CheckStopTmoSec = Convert.ToByte(StopTmoPercent * 100),
                BleDisAlarmIntMs = 3000,
                RssiTh = RssiTh
            };
        }

        
        
        
        // Basic implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string field)
        {
            // Raise the event if there are any subscribers
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
        
    }
}
