/*
 * A packed request carrying a DevHead, a byte Seq, then one 213-byte DevSms placed inline.
 */
using ns.protocol.xdev.common.sms;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevNtfSmsReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSms Sms;
    }
}
