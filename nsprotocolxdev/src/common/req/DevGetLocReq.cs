/*
 * A packed request: a DevHead followed by four single bytes (Seq, Timeout, EnableLbs and
 * EnbaleWifi) with no padding between them.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevGetLocReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public byte Timeout;
        public byte EnableLbs;
        public byte EnbaleWifi;
    }
}
