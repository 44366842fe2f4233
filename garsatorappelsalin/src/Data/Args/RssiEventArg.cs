/*
 * Event data for one RSSI reading: the device GId, a long timestamp Tms and the integer signal
 * value.
 */
using System;

namespace garsator.app.elsalin.Data.Args
{
    public class RssiEventArg : EventArgs
    {
        public RssiEventArg(String gid, long tms, int rssi)
        {
            GId = gid;
            Tms = tms;
            Rssi = rssi;
        }
        public String GId { get; set; }
        public long Tms { get; set; }
        public int Rssi { get; set; }
    }
}
