/*
 * Event data that pushes an updated BtPairSummary for the device DevGId, stored as passed.
 */
using System;

namespace garsator.app.elsalin.Data.Dev.Args
{
    public class DevBtPairSummaryArgrs : EventArgs
    {
        public DevBtPairSummaryArgrs(string devGId, Bt.BtPairSummary summary)
        {
            DevGId = devGId;
            Summary = summary;
        }

        public String DevGId { get; set; }
        public Bt.BtPairSummary Summary { get; set; }
    }
}
