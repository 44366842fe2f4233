/*
 * A packed three-byte item made of D0, D1 and D2, with no padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.rctl
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevRCtlHL3CKeyCodeItem
    {
        public byte D0;
        public byte D1;
        public byte D2;
    }
}
