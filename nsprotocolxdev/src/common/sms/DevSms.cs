/*
 * A packed SMS record of 213 bytes: single-byte and uint header fields, an inline 5-byte
 * DevSmsCon, a 20-byte From block, a ushort DataLen, and a 180-byte Data block.
 */
using System.Runtime;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.sms
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSms
    {
        public byte DCSAlpha;
        public uint TimeStamp;
        public byte Con;
        public DevSmsCon ConParam;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] From;
        public ushort DataLen;
        /// <summary>
        /// Data always marshals as 180 bytes, whatever DataLen holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
        public byte[] Data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSmsCon
    {
        public byte MsgType;
        public ushort MsgRef;
        public byte MsgSeg;
        public byte MsgTot;
    }
}
