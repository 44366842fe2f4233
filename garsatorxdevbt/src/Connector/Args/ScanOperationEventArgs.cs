/*
 * Describes one scan run for event handlers: when it started, its operation sequence number, a
 * scan count and, once known, when it ended.
 */
using System;
using Plugin.BLE.Abstractions.Contracts;
using ns.lib.common;

namespace garsator.xdev.bt.Connector.Args
{
    public class ScanOperationEventArgs : EventArgs
    {
        public long StartTms { get; set; }
        public int OperateSeq { get; set; }
        public int ScanTimes { get; set; }
        public long EndTms { get; set; }

        public ScanOperationEventArgs() 
        { 
        }

        public ScanOperationEventArgs(long startTms, int opSeq, int scanTms) 
        { 
            StartTms = startTms;
            OperateSeq = opSeq;
            ScanTimes = scanTms;
            // EndTms stays 0 until supplied by the four-argument constructor or the setter.
            EndTms = 0;
        }

        public ScanOperationEventArgs(long startTms, int opSeq, int scanTms, long endTms) 
        { 
            StartTms = startTms;
            OperateSeq = opSeq;
            ScanTimes = scanTms;
            EndTms = endTms;

        }
    }
}
