using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.bt
{
    /// <summary>
    /// OpenSec: seconds the device keeps pairing open; DevReqPair: 1 when the device asks to pair.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSetBtPairParam
    {
        public byte OpenSec;
        public byte DevReqPair;
    }
}
