/*
 * A packed notification layout: a DevHead, then two 32-bit ids and two single bytes, which add ten
 * bytes after the head.
 */
using System;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.ntf
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevLsnStateNtf
    {
        public DevHead MsgHead;
        public UInt32 TvsId;
        public UInt32 ClntId;
        public byte SetLsn;
        public byte State;
    }
}
