using garsator.xdev.bt.Connector;

namespace garsator.xdev.bt.Beacon
{
    // rssi item for ranging 
    public class XRssiItem
    {
        public int Rssi {get;set;}
        public long Tms {get;set;}  // timestamp in ms when rssi as rececived

        // comm time flag for received the rssi
        public byte GotStep {get;set;}

        public XRssiItem()
        {
        }
        public XRssiItem(int rssi, long tms, XRssiItemGotStep gotStep)
        {
            Rssi = rssi;
            Tms = tms;
            GotStep = (byte)gotStep;
        }

        public override string ToString()
        {
            return string.Format("Rssi={0},Tms={1},GotStep={2};",
                Rssi, Tms, GotStep);
        }
    }
}
