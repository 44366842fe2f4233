/*
 * Holds the expected bind-connect pack values. A null field is skipped by
 * XDevBleAdvRecBindConnFilter.
 */
using System;
using ns.protocol.xdev.ble;

namespace garsator.xdev.bt.Filter.Comparison.AdvRec
{
    public class XDevAdvRecBindConnComparasion
    {
        public byte? Ver;
        public ushort? PackFlag;
       
        public ushort? Model;
        public byte? SwVer;
        public byte[] IdArr;

        public XDevAdvRecBindConnComparasion()
        {
        }

        /// <summary>
        /// This constructor sets only the pack flag, so version, model, software version and id
        /// stay unchecked.
        /// </summary>
        public XDevAdvRecBindConnComparasion(ushort packFlag)
        {
            PackFlag = packFlag;
        }

        public XDevAdvRecBindConnComparasion(ushort packFlag, byte[] idArr)
        {
            PackFlag = packFlag;            
            IdArr = idArr;
        }
    }
}
