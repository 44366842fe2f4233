/*
 * A packed response: Seq, signed Rslt and a Num byte, then two 12-byte DevRCtlHL3COneSetKey sets
 * inline, always 27 bytes after the head whatever Num holds.
 */
using ns.protocol.xdev.rctl;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetUserRCtlKeyRes
    {
        public DevHead Head;
        public byte Seq;
        public sbyte Rslt;
        public byte Num;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2,ArraySubType =UnmanagedType.Struct)]
        public DevRCtlHL3COneSetKey[] SetKeyArr;
    }
}
