/*
 * Event data for a BLE pair-set result: device GId, the signed result code Rslt and a KptSec byte,
 * stored as passed.
 */
using System;

namespace garsator.app.elsalin.Data.Dev.Args
{
    public class SetBtPairRsltArgs : EventArgs
    {
        public SetBtPairRsltArgs(String devGId, sbyte rslt, byte kptSec)
        {
            DevGId = devGId;
            Rslt = rslt;
            KptSec = kptSec;
        }

        public String DevGId { get; set; }
        public sbyte Rslt { get; set; }
        public byte KptSec { get; set; }
    }
}
