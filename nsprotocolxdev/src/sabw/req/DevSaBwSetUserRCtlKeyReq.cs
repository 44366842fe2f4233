/*
 * Builds the SetUserRCtlKeyReq message, which carries an Index byte and one DevRCtlHL3COneSetKey
 * after the header and sequence number. Encode fills the struct and ToBin hands it to
 * Convertor.StructToBytes. With sequential layout and Pack = 1, the field order here is the memory
 * order, with no padding.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.rctl;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetUserRCtlKeyReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public byte Index;
        public DevRCtlHL3COneSetKey SetKey;

        public static DevSaBwSetUserRCtlKeyReq Encode(byte seq, byte index, DevRCtlHL3COneSetKey setKey)
        {
            DevSaBwSetUserRCtlKeyReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetUserRCtlKeyReq, typeof(DevSaBwSetUserRCtlKeyReq));
            req.Seq = seq;
            req.Index = index;
            req.SetKey = setKey;
            return req;
        }

        public static byte[] ToBin(byte seq, byte index, DevRCtlHL3COneSetKey setKey)
        {
            return Convertor.StructToBytes(Encode(seq, index, setKey));
        }
    }
}
