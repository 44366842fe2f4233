using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Newtonsoft.Json;

using ns.lib.common;
using ns.protocol.xdev;
using ns.tellania.cmn;
using ns.tellania.cmn.error;

namespace garsator.xdev.bt.Beacon.Range
{
    // using n-point for beacon ranging
    public class XBeaconRangeNPoint : IXBeaconRange
    {
        protected IMyLog Logger;

        // rssith/minpointnum/mintimespan/maxtimespan
        // all points in [startTs(TimeNow-maxTimeSpanMs), now]
        // have minPointNum >= minPointNum
        // point order by tms
        // total time span >= minTimeSpanMs
        public int RssiTh { get;set; }
        public int MinPointNum { get;set; }
        public int MinTimeSpanMs { get;set; }
        public int MaxTimeSpanMs { get;set; }

        public XBeaconRangeNPoint(IMyLog logger, int rssiTh, int minPointNum, int minTimeSpanMs, int maxTimeSpanMs)
        {
            Logger = logger;
            RssiTh = rssiTh;

            MinPointNum = minPointNum;

            MinTimeSpanMs = minTimeSpanMs;
            MaxTimeSpanMs = maxTimeSpanMs;
        }

        // check device is inner with n-point
        // in desired scope/range
        public bool IsInner(XRssiPool pool)
        {
            StringBuilder strBuf = new StringBuilder();
            strBuf.Append("\r\n[" + GetType().Name + "IsInner]");
            long nowTms = TimeHelper.GetNowTimeStampInMs();
            // Rejects nowTms <= MaxTimeSpanMs so that startTms can never be zero or negative.
            if(null == pool || MinTimeSpanMs > MaxTimeSpanMs || nowTms <= MaxTimeSpanMs)
            {
                strBuf.Append("\r\n    !!!param invalid");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // select items by time(DESC)
            long startTms = nowTms - MaxTimeSpanMs;
            strBuf.Append("\r\n    rssi pool:" + pool.ToString());
            List<XRssiItem> tmsMatchedItems = pool.GetLastestItems(startTms, false);
            strBuf.Append(string.Format("\r\n    tms satify count{0};", tmsMatchedItems.Count) +
                "\r\n  " + JsonConvert.SerializeObject(tmsMatchedItems).Replace("{", "{{").Replace("}", "}}"));
            // Quick exit: if the window holds too few samples, the RSSI run cannot be long enough
            // either.
            if(tmsMatchedItems.Count < MinPointNum)  // not satified, it no need to continue..
            {
                strBuf.Append("\r\n    !!!!not satified");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // select until find first rssi not matched item
            List<XRssiItem> tmsRssiMatchedItems = new List<XRssiItem>();
            for( int i = 0; i<tmsMatchedItems.Count; ++i )
            {
                // Newest first: a single weak sample ends the run, so for example -60, -62, -90,
                // -61 against a threshold of -70 counts only 2.
                if(tmsMatchedItems[i].Rssi < RssiTh) break; // find first rssi not match item 

                tmsRssiMatchedItems.Add(tmsMatchedItems[i]); //  add matched(both tms and rssi) items
            }
            strBuf.Append(string.Format("\r\n    tms and rssi satify count:{0}; items:", tmsRssiMatchedItems.Count) +
                "\r\n  " + JsonConvert.SerializeObject(tmsRssiMatchedItems).Replace("{", "{{").Replace("}", "}}"));

            if(tmsRssiMatchedItems.Count < MinPointNum) // not satified, it no need to continue..
            {
                strBuf.Append("\r\n    !!!!not satified");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // only need on point
            if(1 == MinPointNum)
            {
                strBuf.Append("\r\n    -_- -_- satified");
                Logger.Debug(strBuf.ToString());
                return true;
            }

            // check total tms satisify
            long totalTm = tmsRssiMatchedItems.First().Tms - tmsRssiMatchedItems.Last().Tms;
            strBuf.Append(string.Format("\r\n    total time span in ms:{0}", totalTm));            
            if(totalTm < MinTimeSpanMs)
            {
                strBuf.Append("\r\n    !!!!not satified");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // n-point matched!!
            strBuf.Append("\r\n    -_- -_- satified");
            Logger.Debug(strBuf.ToString());
            return true;
        }

        // check device is outer with n-point
        // in desired scope/range
        public bool IsOuter(XRssiPool pool)
        {
            StringBuilder strBuf = new StringBuilder();
            strBuf.Append("\r\n[" + GetType().Name + "IsOuter]");
            long nowTms = TimeHelper.GetNowTimeStampInMs();
            if(null == pool || MinTimeSpanMs > MaxTimeSpanMs || nowTms <= MaxTimeSpanMs)
            {
                strBuf.Append("\r\n    !!!param invalid");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // select items by time(DESC)
            long startTms = nowTms - MaxTimeSpanMs;
            strBuf.Append("\r\n    rssi pool:" + pool.ToString());
            List<XRssiItem> tmsMatchedItems = pool.GetLastestItems(startTms, false);
            strBuf.Append(string.Format("\r\n    tms satify count{0};", tmsMatchedItems.Count) +
                "\r\n  " + JsonConvert.SerializeObject(tmsMatchedItems).Replace("{", "{{").Replace("}", "}}"));
            if(tmsMatchedItems.Count < MinPointNum)  // not satified, it no need to continue..
            {
                strBuf.Append("\r\n    !!!!not satified");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // select until find first rssi not matched item
            List<XRssiItem> tmsRssiMatchedItems = new List<XRssiItem>();
            for( int i = 0; i<tmsMatchedItems.Count; ++i )
            {
                // This mirrors IsInner: samples are kept while at or below RssiTh, so one stronger
                // sample ends the run.
                if(tmsMatchedItems[i].Rssi > RssiTh) break; // find first rssi not match item 

                tmsRssiMatchedItems.Add(tmsMatchedItems[i]); //  add matched(both tms and rssi) items
            }
            strBuf.Append(string.Format("\r\n    tms and rssi satify count:{0}; items:", tmsRssiMatchedItems.Count) +
                "\r\n  " + JsonConvert.SerializeObject(tmsRssiMatchedItems).Replace("{", "{{").Replace("}", "}}"));

            if(tmsRssiMatchedItems.Count < MinPointNum) // not satified, it no need to continue..
            {
                strBuf.Append("\r\n    !!!!not satified");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // only need on point
            if(1 == MinPointNum)
            {
                strBuf.Append("\r\n    -_- -_- satified");
                Logger.Debug(strBuf.ToString());
                return true;
            }

            // check total tms satisify
            long totalTm = tmsRssiMatchedItems.First().Tms - tmsRssiMatchedItems.Last().Tms;
            strBuf.Append(string.Format("\r\n    total time span in ms:{0}", totalTm));
            if(totalTm < MinTimeSpanMs)
            {
                strBuf.Append("\r\n    !!!!not satified");
                Logger.Debug(strBuf.ToString());
                return false;
            }

            // n-point matched!!
            strBuf.Append("\r\n    -_- -_- satified");
            Logger.Debug(strBuf.ToString());
            return true;
        }
    }
}
