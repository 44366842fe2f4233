/*
 * Bundles three public values set once by the constructor: a capacity, a paired count and a
 * self-paired flag.
 */
using System;

namespace garsator.app.elsalin.Data.Dev.Bt
{
    public class BtPairSummary
    {
        public UInt16 Capacity;
        public UInt16 Paired;
        public bool SelfPaired;

        public BtPairSummary(UInt16 capacity,UInt16 paired,bool selfPaired)
        {
            this.Capacity = capacity;
            this.Paired = paired;
            this.SelfPaired = selfPaired;
        }
    }
}
