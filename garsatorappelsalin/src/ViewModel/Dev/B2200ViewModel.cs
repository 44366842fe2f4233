/*
 * Adds a battery voltage label to the device view model, read from the device at construction and
 * after each V3 update, then formatted as rounded volts.
 */
using System;

namespace garsator.app.elsalin.ViewModel.Dev
{
    public class B2200ViewModel : B2100ViewModel
    {
        protected Data.Dev.DevMod.IBatMod batMod;
        public Data.Dev.DevMod.IBatMod BatMod { get { return batMod; } }

        public B2200ViewModel(Data.Dev.XDevB2100 devInfo) : base(devInfo)
        {
            this.batMod = devInfo as Data.Dev.DevMod.IBatMod;
            // Fills the label at once rather than waiting for the first V3 update.
            this.UpdateBatVoltage(batMod.BatVoltageInMv);
        }

        public override void UpdateDnmcV3Info(object sender, Data.Args.DevGIdTStruEventArgs<ns.protocol.xdev.sabw.dnmc.DevSaBwDnmc_V3> e)
        {
            base.UpdateDnmcV3Info(sender, e);
            this.UpdateBatVoltage(batMod.BatVoltageInMv);
        }

        public virtual void UpdateBatVoltage(UInt32 volInMv)
        {
            // The device reports 0 when it has no V3 data, so dashes are shown instead.
            if (volInMv == 0)
            {
                this.BatVolDesc = "---";
                return;
            }

            // Example: 12340 mV gives 12.34, which rounds to one decimal and shows as "12.3V".
            double dv = Convert.ToDouble(volInMv) / 1000;
            dv = Math.Round(dv, 1);
            BatVolDesc = string.Format("{0}V", dv);
        }

        public override bool ShowInputVoltage
        {
            get
            {
                return true;
            }
        }

        private string _batVolDesc { get; set; }
        public string BatVolDesc {
            get { return this._batVolDesc; }
            set { this._batVolDesc = value; RaisePropertyChanged("BatVolDesc"); }
        }
    }
}
