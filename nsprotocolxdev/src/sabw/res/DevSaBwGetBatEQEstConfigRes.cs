/*
 * A packed response: Head, byte Seq, signed Rslt, then a DevSaBwBatEqEstConfig inline with no
 * padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetBatEQEstConfigRes
    {
       public DevHead Head;
       public byte Seq;
       public sbyte Rslt;
       public bat.DevSaBwBatEqEstConfig Config;
    }
}
