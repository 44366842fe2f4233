/*
 * Event data for a BLE pair-delete response: it copies the device GId, sequence number and result
 * code from the protocol response.
 */
using ns.tellania.xdevdata.dev;
using ns.protocol.xdev.common.res;
using System;

namespace garsator.app.elsalin.Data.Dev.Args
{
    public class DelBtPairRsltArgs : EventArgs
    {
        public DelBtPairRsltArgs(String devGId, DevU8SeqS8RsltBtSummaryRes res)
        {
            DevGId = devGId;
            Seq = res.Seq;
            Rslt = res.Rslt;
            // A negative Rslt leaves Summary null; otherwise a SelfPaired value above zero becomes
            // true.
            Summary = res.Rslt < 0 ? null : new Bt.BtPairSummary(res.Summary.Capacity, res.Summary.PairedTotal, res.Summary.SelfPaired > 0);
        }

        public String DevGId { get; set; }
        public byte Seq { get; set; }
        public sbyte Rslt { get; set; }
        public Bt.BtPairSummary Summary { get; set; }
    }
}
