/*
 * Event data for a paired-summary query response, built from the same response type as
 * DelBtPairRsltArgs but exposed as public fields.
 */
using ns.tellania.xdevdata.dev;
using ns.protocol.xdev.common.res;
using System;

namespace garsator.app.elsalin.Data.Dev.Args
{
    public class GetBtPairedSummaryRsltArgs : EventArgs
    {
        public GetBtPairedSummaryRsltArgs(String devGId, DevU8SeqS8RsltBtSummaryRes res)
        {
            DevGId = devGId;
            Seq = res.Seq;
            Rslt = res.Rslt;
            // A negative Rslt gives a null Summary; otherwise a SelfPaired count above zero maps
            // to true.
            Summary = res.Rslt < 0 ? null : new Bt.BtPairSummary(res.Summary.Capacity, res.Summary.PairedTotal, res.Summary.SelfPaired > 0);//未找到返回null
        }

        public String DevGId;
        public byte Seq;
        public sbyte Rslt;
        public Bt.BtPairSummary Summary;
    }
}
