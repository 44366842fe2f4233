/*
 * A packed request of a DevHead plus 23 bytes. With Pack = 1, the uint and ushort fields sit at
 * unaligned offsets; for example, RelayId starts one byte after the head.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevNwListenReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public uint RelayId;
        public uint ClntId;
        public byte ProtoType;
        public uint SvrIp;
        public ushort SvrPort;
        public byte Timeout;
        public byte RecFmt;
        public uint RecLenInMs;
        public byte MaxCacheFiles;
    }
}
