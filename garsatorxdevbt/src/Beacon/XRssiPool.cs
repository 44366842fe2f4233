/*
 * Holds a bounded, insertion-ordered history of RSSI readings and answers time-window queries over
 * it. Add appends, evicting the oldest-inserted item once Depth is reached. The query methods
 * filter by timestamp and sort newest first, then cut the run at an RSSI threshold or a
 * communication step, reversing for ascending output. Access through these methods is serialized
 * on one private lock, and each query returns a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ns.lib.common;
using garsator.xdev.bt.Connector;

namespace garsator.xdev.bt.Beacon
{
    // rssi pool
    public class XRssiPool
    {
        /// <summary>
        /// Eviction in Add removes index 0, so this order is insertion order, not timestamp order.
        /// </summary>
        public List<XRssiItem> RssiItemList;
        public int Depth;

        // read/write lock
        private readonly object _lock = new object();

        public XRssiPool(int depth)
        {
            RssiItemList = new List<XRssiItem>();
            Depth = depth;
        }

        /// <summary>
        /// The given list instance itself becomes the pool's storage; it is not copied.
        /// </summary>
        public XRssiPool(List<XRssiItem> rssiItemList, int depth)
        {
            RssiItemList = rssiItemList;
            Depth = depth;
        }

        // return curr items count
        public int Add(XRssiItem item)
        {
            int retRssiItemCount = 0;
            lock(_lock)
            {
                if(null == item) return this.RssiItemList.Count; // just return curr count

                // With Depth 3 and three items, the first is dropped before the new one is added,
                // keeping three; a Depth of 0 or less still keeps one item, and a list already
                // longer than Depth keeps its length.
                if(this.RssiItemList.Count >= this.Depth && this.RssiItemList.Count > 0)
                {
                    this.RssiItemList.RemoveAt(0);
                }
                this.RssiItemList.Add(item);
                retRssiItemCount = this.RssiItemList.Count;
            }

            return retRssiItemCount;            
        }

        // get lastest tms items(order by tms)
        public List<XRssiItem> GetLastestItems(long startTms, bool ascByTms)
        {
            List<XRssiItem> retItemList = null;

            lock(_lock)
            {
                if(ascByTms)
                {
                    // OrderBy is stable, so equal timestamps keep their insertion order.
                    retItemList = RssiItemList.Where(r=>r.Tms>=startTms).OrderBy(r=>r.Tms).ToList();
                }
                else
                {
                    retItemList = RssiItemList.Where(r=>r.Tms>=startTms).OrderByDescending(r=>r.Tms).ToList();
                }
            }

            return retItemList;
        }

        // get lastest tms and rssi matched items
        // inner: true(>=rssiTh); false(<rssiTh);
        public List<XRssiItem> GetLastestItems(long startTms, int rssiTh, bool inner, bool ascByTms)
        {
            // select items by time(DESC)
            // select items until find first rssi not matched item

            List<XRssiItem> retItemList = new List<XRssiItem>();

            lock(_lock)
            {
                // Taking the same lock again inside the nested call is allowed, since a C# lock is
                // reentrant on one thread.
                List<XRssiItem> itemList = GetLastestItems(startTms, false);
                foreach(XRssiItem item in itemList)
                {
                    if(inner)
                    {
                        // Only the newest contiguous run meeting the threshold is taken: readings
                        // -70, -90, -60 with threshold -80 and inner true yield only -70.
                        if(item.Rssi < rssiTh) break;
                        retItemList.Add(item);
                    }
                    else
                    {
                        if(item.Rssi > rssiTh) break;
                        retItemList.Add(item);
                    }
                }

                if(ascByTms) retItemList.Reverse();
            }

            return retItemList;
        }

        // get lastest item until specified comm step gotten
        public List<XRssiItem> GetLastestItemsUntilGotStep(long startTms, XRssiItemGotStep gotStep, bool ascByTms)
        {
            // select items by time
            // select items until find first gotStep matched item

            List<XRssiItem> retItemList = new List<XRssiItem>();

            lock(_lock)
            {
                List<XRssiItem> itemList = GetLastestItems(startTms, false);

                foreach(XRssiItem item in itemList)
                {
                    retItemList.Add(item);
                    
                    // The matching item is added before the check, so it ends the list; if none
                    // matches, every item in the window is returned.
                    if((byte)gotStep == item.GotStep) break;
                }

                if(ascByTms) retItemList.Reverse();
            }

            return retItemList;
        }

        public override string ToString()
        {
            StringBuilder strBuf = new StringBuilder();
            lock(_lock)
            {
                strBuf.Append(string.Format("\r\nRssi item cout:{0}; \r\ndepth:{1}; \r\nitems:",
                    RssiItemList.Count, Depth));
                foreach(XRssiItem item in RssiItemList)
                {
                    strBuf.Append(string.Format("\r\n    rssi:{0}, tms:{1}, gotStep:{2}",
                        item.Rssi, item.Tms, item.GotStep));
                }
            }
            return strBuf.ToString();
        }
    }

}
