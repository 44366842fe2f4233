/*
 * The smallest request form here: a DevHead followed only by a byte Seq.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevTransReq
    {
        public DevHead MsgHead;
        public byte Seq;
    }
}
