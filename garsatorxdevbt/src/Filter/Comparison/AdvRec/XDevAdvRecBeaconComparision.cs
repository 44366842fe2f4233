/*
 * Holds the expected beacon values for XDevBleAdvRecBeaconFilter. A null field leaves that value
 * unchecked.
 */
using System;
using ns.protocol.xdev.ble;

namespace garsator.xdev.bt.Filter.Comparison.AdvRec
{
    public class XDevAdvRecBeaconComparision
    {
        public ushort? CompanyId;
        /// <summary>
        /// When set, this must equal the beacon id byte for byte and in length.
        /// </summary>
        public byte[] IdArr;

        public ushort? Major;
        public ushort? Minor;

        public XDevAdvRecBeaconComparision()
        {
        }
       
        public XDevAdvRecBeaconComparision(ushort? companyId, byte[] idArr, ushort? major, ushort? minor)
        {
            CompanyId = companyId;
            IdArr = idArr;
            Major = major;
            Minor = minor;
        }
    }
}
