/*
 * Three packed bytes: unsigned AvgWnd100Ms, signed AvgRssi, and unsigned TailWnd100Ms, in that
 * order.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.sens3
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSens3AvgTailRssiFlt
    {
        public byte AvgWnd100Ms;
        public sbyte AvgRssi;
        public byte TailWnd100Ms;
    }
}
