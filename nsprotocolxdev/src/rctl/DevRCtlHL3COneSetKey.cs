/*
 * One set of four DevRCtlHL3CKeyCodeItem entries marshaled inline, so the struct occupies 12
 * bytes.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.rctl
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevRCtlHL3COneSetKey
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType =UnmanagedType.Struct)]
        public DevRCtlHL3CKeyCodeItem [] CodeArr;
    }
}
