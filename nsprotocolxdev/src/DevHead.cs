using System;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev
{
    /// <summary>
    /// Head of every frame: the message id and the payload length after the head, so several
    /// frames can share one write or one notification.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevHead
    {
        public UInt16 MsgId;
        public UInt16 Len;

        /// <summary>
        /// Head for a message of the given struct type: Len is its size less the head.
        /// </summary>
        public static DevHead Create(UInt16 msgId, Type msgType)
        {
            DevHead head;
            head.MsgId = msgId;
            head.Len = (UInt16)(Marshal.SizeOf(msgType) - Marshal.SizeOf(typeof(DevHead)));
            return head;
        }
    }
}
