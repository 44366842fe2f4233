/*
 * A packed eight-byte pair of uint fields: ManualfactureId, then CustomerId.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwOwnerInfo
    {
        public uint ManualfactureId;
        public uint CustomerId;
    }
}
