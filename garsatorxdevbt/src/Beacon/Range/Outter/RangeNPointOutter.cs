/*
 * Judges whether a device is outside range from its recent RSSI history. IsOutter asks the pool
 * for readings stamped at or after tms - MaxTimeSpanMs, newest first. It keeps the run at or below
 * RssiTh that ends at the first stronger reading, then requires enough such points spread over
 * enough time. The caller supplies tms, so one pool can be judged against any reference time. Each
 * call writes one debug entry with the settings and the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Newtonsoft.Json;

using ns.lib.common;
using ns.protocol.xdev;
using ns.tellania.cmn;
using ns.tellania.cmn.error;

namespace garsator.xdev.bt.Beacon.Range.Outter
{
    // outter range with n-point, n-time span, n-rssi threshold
    public class RangeNPointOutter : IRangeOutter
    {
        protected IMyLog Logger;

        // rssith/minpointnum/mintimespan/maxtimespan
        // all points must in [startTs(TimeNow-maxTimeSpanMs), now]
        public int RssiTh { get;set; }
        public int MinPointNum { get;set; }
        public int MinTimeSpanMs { get;set; }
        public int MaxTimeSpanMs { get;set; }

        public RangeNPointOutter(IMyLog logger, int rssiTh, int minPointNum, int minTimeSpanMs, int maxTimeSpanMs)
        {
            Logger = logger;
            RssiTh = rssiTh;

            MinPointNum = minPointNum;

            MinTimeSpanMs = minTimeSpanMs;
            MaxTimeSpanMs = maxTimeSpanMs;
        }

        // check device is outter with n-point
        // in desired scope/range
        public bool IsOutter(XRssiPool pool, long tms)
        {
            StringBuilder strBuf = new StringBuilder();
            strBuf.Append("\r\n[" + GetType().Name + ".IsOutter];"+
                string.Format("\r\n  RssiTh:{0};", RssiTh)+
                string.Format("\r\n  MinPointNum:{0};", MinPointNum)+
                string.Format("\r\n  MinTimeSpanMs:{0};", MinTimeSpanMs)+
                string.Format("\r\n  MaxTimeSpanMs:{0}", MaxTimeSpanMs));
            // Rejects a null pool, a minimum span above the maximum, or a tms no later than
            // MaxTimeSpanMs, which would put the window start at or below zero.
            if(null == pool || MinTimeSpanMs > MaxTimeSpanMs || tms <= MaxTimeSpanMs)
            {
                strBuf.Append("\r\n    !!!param invalid");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // select items by time(DESC)
            long startTms = tms - MaxTimeSpanMs;

            // get rssi item by rssiTh(<=)
            List<XRssiItem> tmsRssiMatchedItems = pool.GetLastestItems(startTms, RssiTh, false, false);
            // Braces in the JSON are doubled, the escape string.Format uses for literal braces.
            strBuf.Append(string.Format("\r\n    tms and rssi satify count:{0}; items:", tmsRssiMatchedItems.Count) +
                "\r\n  " + JsonConvert.SerializeObject(tmsRssiMatchedItems).Replace("{", "{{").Replace("}", "}}"));
            long totalTm = 0;
            if(tmsRssiMatchedItems.Count > 1)
            {
                // Items come newest first, so First minus Last is the non-negative span from
                // oldest to newest; with zero or one item the span stays 0.
                totalTm = tmsRssiMatchedItems.First().Tms - tmsRssiMatchedItems.Last().Tms;
            }

            // Example: MinPointNum 2, MinTimeSpanMs 1500, items stamped 10000 and 8000 give a span
            // of 2000 and match; a single item matches only through the first clause, whatever
            // MinTimeSpanMs is.
            bool isMatched = 
                ((1 == tmsRssiMatchedItems.Count && 1 == MinPointNum) ||
                 (tmsRssiMatchedItems.Count >= MinPointNum && totalTm >= MinTimeSpanMs));
            strBuf.Append(isMatched ? "\r\n    -_- -_- satified" : "\r\n    !!!!not satified");

            Logger.Debug(strBuf.ToString());
            return isMatched;
        }
    }
}
