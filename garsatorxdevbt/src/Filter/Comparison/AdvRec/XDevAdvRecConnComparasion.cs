/*
 * Holds the expected connect-pack values for XDevBleAdvRecConnFilter. A null field is skipped.
 */
using ns.protocol.xdev.ble;
using System;

namespace garsator.xdev.bt.Filter.Comparison.AdvRec
{
    public class XDevAdvRecConnComparasion
    {
        public ushort? ManualfactureId;
        public ushort? PackFlag;
        public byte? Ver;
        public ushort? AppModel;
        public byte? SwVer;
        public byte[] IdArr;

        public XDevAdvRecConnComparasion() { }
       

        /// <summary>
        /// This constructor leaves AppModel and SwVer null, so they are not checked.
        /// </summary>
        public XDevAdvRecConnComparasion(ushort manId, ushort packFlg, byte ver,  byte[] idArr)
        {
            this.ManualfactureId = manId;
            this.PackFlag = packFlg;
            this.Ver = ver;
            this.IdArr = idArr;
        }
    }
}
