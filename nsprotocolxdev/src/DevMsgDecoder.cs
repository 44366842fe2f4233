/*
 * Keeps the bytes left after the last whole frame between calls, so each instance follows one
 * stream and its chunks must be appended in arrival order. Append joins that remainder with the
 * new chunk, cuts off every complete frame by reading the little-endian length in each head, and
 * stores what is left. It then reads each frame's little-endian id, looks it up in the shared
 * id-to-type table and converts the whole frame with Convertor.BytesToStruct. Every split is done
 * before the first callback runs.
 */
using System;
using System.Collections.Generic;
using ns.lib.common;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.ntf;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;

namespace ns.protocol.xdev
{
    /// <summary>
    /// Turns one byte stream into messages. A frame is a DevHead and Len payload bytes; a chunk
    /// may hold several frames or part of one. Known ids (requests and replies) become their
    /// struct; an unknown id, or a frame shorter than its struct, comes as its bytes with raw set.
    /// </summary>
    public class DevMsgDecoder
    {
        /// <summary>
        /// Size of DevHead, two packed UInt16 fields; a length can only be read once this many
        /// bytes are present.
        /// </summary>
        protected const int HeadLen = 4;

        /// <summary>
        /// Shared by every instance and only read after initialization. Many ids map to the same
        /// type, for example the plain requests to DevU8SeqReq and the plain replies to
        /// DevU8SeqS8RsltRes, so onMsg gets the id to tell them apart. An id added twice makes Add
        /// throw while the static fields are initialized, and then the class cannot be used.
        /// </summary>
        protected static readonly Dictionary<int, Type> MsgTypeDic = new Dictionary<int, Type>()
        {
            { (int)MsgId.En.DevNormalLoginReq, typeof(DevLoginReq) },
            { (int)MsgId.En.DevNormalLoginRes, typeof(DevU8SeqS8RsltRes) },
            { (int)MsgId.En.DevFastLoginReq, typeof(DevFastLoginReq) },
            { (int)MsgId.En.DevFastLoginRes, typeof(DevU8SeqS8RsltRes) },
            { (int)MsgId.En.DevResetReq, typeof(DevU8SeqReq) },
            { (int)MsgId.En.DevResetRes, typeof(DevU8SeqS8RsltRes) },
            { (int)MsgId.En.U8Seq, typeof(DevU8SeqReq) },
            { (int)MsgId.En.DevGetBasicInfoReq, typeof(DevU8SeqReq) },
            { (int)MsgId.En.DevGetBasicInfoRes, typeof(DevGetDevBasicInfoRes) },
            { (int)MsgId.En.DevGetBootTimeReq, typeof(DevU8SeqReq) },
            { (int)MsgId.En.DevGetBootTimeRes, typeof(DevGetBootTimeRes) },
            { (int)MsgId.En.DevPlayXRawWaveReq, typeof(DevPlayXRawWaveReq) },
            { (int)MsgId.En.DevPlayXRawWaveRes, typeof(DevU8SeqS8RsltRes) },

            { (int)DevSaBwMsgId.SendKeyReq, typeof(DevSaBwSendKeyReq) },
            { (int)DevSaBwMsgId.SendKeyRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.SetVbrtSensLvlReq, typeof(DevU8SeqU8ParamReq) },
            { (int)DevSaBwMsgId.SetVbrtSensLvlRes, typeof(DevU8SeqS8RsltU8ParamRes) },
            { (int)DevSaBwMsgId.GetDnmcReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetDnmcRes, typeof(DevSaBwGetDnmcRes) },
            { (int)DevSaBwMsgId.SetBindInfoReq, typeof(DevSaBwSetBindInfoReq) },
            { (int)DevSaBwMsgId.SetBindInfoRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetVbrtInfoReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetVbrtInfoRes, typeof(DevSaBwGetVbrtInfoRes) },
            { (int)DevSaBwMsgId.GetSifInfoReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetSifInfoRes, typeof(DevSaBwGetSifInfoRes) },
            { (int)DevSaBwMsgId.SetOverSpdVolReq, typeof(DevU8SeqU8ParamReq) },
            { (int)DevSaBwMsgId.SetOverSpdVolRes, typeof(DevU8SeqS8RsltU8ParamRes) },
            { (int)DevSaBwMsgId.SetSifProtoReq, typeof(DevU8SeqU8ParamReq) },
            { (int)DevSaBwMsgId.SetSifProtoRes, typeof(DevU8SeqS8RsltU8ParamRes) },
            { (int)DevSaBwMsgId.GetLockEmotorCdnReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetLockEmotorCdnRes, typeof(DevSaBwGetLockEmotorCdnRes) },
            { (int)DevSaBwMsgId.SetLockEmotorCdnReq, typeof(DevU8SeqU8ParamReq) },
            { (int)DevSaBwMsgId.SetLockEmotorCdnRes, typeof(DevU8SeqS8RsltU8ParamRes) },
            { (int)DevSaBwMsgId.GetWhlMvInfoReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetWhlMvInfoRes, typeof(DevSaBwGetWhlMvInfoRes) },
            { (int)DevSaBwMsgId.SetWhlMvSensLvlReq, typeof(DevU8SeqU8ParamReq) },
            { (int)DevSaBwMsgId.SetWhlMvSensLvlRes, typeof(DevU8SeqS8RsltU8ParamRes) },
            { (int)DevSaBwMsgId.SendSequareFromEMotorLockReq, typeof(DevSaBwSendSequareReq) },
            { (int)DevSaBwMsgId.SendSequareFromEMotorLockRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetSensLockCfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetSensLockCfgRes, typeof(DevSaBwGetSensLockCfgRes) },
            { (int)DevSaBwMsgId.SetSensLockCfgReq, typeof(DevSaBwSetSensLockCfgReq) },
            { (int)DevSaBwMsgId.SetSensLockCfgRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetOwnerInfoReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetOwnerInfoRes, typeof(DevSaBwGetOwnerRes) },
            { (int)DevSaBwMsgId.SendKeyWithSensLockCfgReq, typeof(DevSaBwSendKeyWithSensLockCfgReq) },
            { (int)DevSaBwMsgId.SendKeyWithSensLockCfgRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetDnmc_V2_Req, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetDnmc_V2_Res, typeof(DevSaBwGetDnmc_V2_Res) },
            { (int)DevSaBwMsgId.SetSens3CfgReq, typeof(DevSaBwSetSens3CfgReq) },
            { (int)DevSaBwMsgId.SetSens3CfgRes, typeof(DevSaBwSetSens3CfgRes) },
            { (int)DevSaBwMsgId.GetSens3CfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetSens3CfgRes, typeof(DevSaBwGetSens3CfgRes) },
            { (int)DevSaBwMsgId.GetDnmc_V3_Req, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetDnmc_V3_Res, typeof(DevSaBwGetDnmc_V3_Res) },
            { (int)DevSaBwMsgId.GetWorkStateVolReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetWorkStateVolRes, typeof(DevSaBwSGWorkStateToneVolRes) },
            { (int)DevSaBwMsgId.SetWorkStateVolReq, typeof(DevSaBwSetWorkStateToneVolReq) },
            { (int)DevSaBwMsgId.SetWorkStateVolRes, typeof(DevSaBwSGWorkStateToneVolRes) },
            { (int)DevSaBwMsgId.InfoBindResultReq, typeof(DevU8SeqU8ParamReq) },
            { (int)DevSaBwMsgId.InfoBindResultRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetBatEQEstCfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetBatEQEstCfgRes, typeof(DevSaBwGetBatEQEstConfigRes) },
            { (int)DevSaBwMsgId.SetBatEQEstCfgReq, typeof(DevSaBwSetBatEQEstConfigReq) },
            { (int)DevSaBwMsgId.SetBatEQEstCfgRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetSLCtrlCfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetSLCtrlCfgRes, typeof(DevSaBwGetSLCtrlCfgRes) },
            { (int)DevSaBwMsgId.SetSLCtrlCfgReq, typeof(DevSaBwSetSLCtrlCfgReq) },
            { (int)DevSaBwMsgId.SetSLCtrlCfgRes, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetBleRemoteDBXInfoReq, typeof(DevSaBwGetBleRemoteDBXInfoReq) },
            { (int)DevSaBwMsgId.GetBleRemoteDBXInfoRes, typeof(DevSaBwGetBleRemoteDBXInfoRes) },
            { (int)DevSaBwMsgId.GetFlashIdReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetFlashIdRes, typeof(DevSaBwGetFlashIdRes) },
            { (int)DevSaBwMsgId.SetBindInfoV2Req, typeof(DevSaBwSetBindInfoV2Req) },
            { (int)DevSaBwMsgId.SetBIndInfoV2Res, typeof(DevU8SeqS8RsltRes) },
            { (int)DevSaBwMsgId.GetUserRCtlKeyReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetUserRCtlKeyRes, typeof(DevSaBwGetUserRCtlKeyRes) },
            { (int)DevSaBwMsgId.SetUserRCtlKeyReq, typeof(DevSaBwSetUserRCtlKeyReq) },
            { (int)DevSaBwMsgId.SetUserRCtlKeyRes, typeof(DevU8SeqS8RsltU8ParamRes) },
            { (int)DevSaBwMsgId.GetMKeyCfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetMKeyCfgRes, typeof(DevSaBwSGMKeyCfgRes) },
            { (int)DevSaBwMsgId.SetMKeyCfgReq, typeof(DevSaBwSetMKeyCfgReq) },
            { (int)DevSaBwMsgId.SetMKeyCfgRes, typeof(DevSaBwSGMKeyCfgRes) },
            { (int)DevSaBwMsgId.GetOSKCfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetOSKCfgRes, typeof(DevSaBwSGOSKCfgRes) },
            { (int)DevSaBwMsgId.SetOSKCfgReq, typeof(DevSaBwSetOSKCfgReq) },
            { (int)DevSaBwMsgId.SetOSKCfgRes, typeof(DevSaBwSGOSKCfgRes) },
            { (int)DevSaBwMsgId.GetNfcCfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetNfcCfgRes, typeof(DevSaBwSGNfcCfgRes) },
            { (int)DevSaBwMsgId.SetNfcCfgReq, typeof(DevSaBwSetNfcCfgReq) },
            { (int)DevSaBwMsgId.SetNfcCfgRes, typeof(DevSaBwSGNfcCfgRes) },
            { (int)DevSaBwMsgId.GetAutoLockCfgReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetAutoLockCfgRes, typeof(DevSaBwSGAutoLockCfgRes) },
            { (int)DevSaBwMsgId.SetAutoLockCfgReq, typeof(DevSaBwSetAutoLockCfgReq) },
            { (int)DevSaBwMsgId.SetAutoLockCfgRes, typeof(DevSaBwSGAutoLockCfgRes) },
            { (int)DevSaBwMsgId.SetBlePairReq, typeof(DevSetBtPairReq) },
            { (int)DevSaBwMsgId.SetBlePairRes, typeof(DevSetBlePairRes) },
            { (int)DevSaBwMsgId.GetBlePairSummaryReq, typeof(DevU8SeqReq) },
            { (int)DevSaBwMsgId.GetBlePairSummaryRes, typeof(DevU8SeqS8RsltBtSummaryRes) },
            { (int)DevSaBwMsgId.DelBlePairedReq, typeof(DevU8SeqU8ParamReq) },
            { (int)DevSaBwMsgId.DelBlePairedSummaryRes, typeof(DevU8SeqS8RsltBtSummaryRes) },

            { (int)DevSaBwMsgId.DnmcNtf, typeof(DevSaBwDnmcNtf) },
            { (int)DevSaBwMsgId.Dnmc_V2_Ntf, typeof(DevSaBwDnmc_V2_Ntf) },
            { (int)DevSaBwMsgId.Dnmc_V3_Ntf, typeof(DevSaBwDnmc_V3_Ntf) },
        };

        /// <summary>
        /// Starts empty; after each Append it is shorter than the frame its head announces, or
        /// shorter than a head.
        /// </summary>
        protected byte[] buf = new byte[0];

        /// <summary>
        /// Appends data and calls onMsg(msgId, msg, raw) for every whole frame now at the front;
        /// the partial rest waits for the next chunk.
        /// </summary>
        public void Append(byte[] data, Action<ushort, object, bool> onMsg)
        {
            // Leftover bytes go first so a frame split across chunks is rebuilt in order; an empty
            // chunk yields no frames, since the leftover held none.
            var all = new byte[buf.Length + data.Length];
            Array.Copy(buf, all, buf.Length);
            Array.Copy(data, 0, all, buf.Length, data.Length);

            var frames = new List<byte[]>();
            int pos = 0;
            while (all.Length - pos >= HeadLen)
            {
                // Len sits in bytes 2 and 3, low byte first: head bytes 01 00 05 00 give Len 5 and
                // a frameLen of 9. A Len of 0 still moves pos on by 4, so the loop always
                // advances, and the largest frameLen, 65539, fits an int.
                int frameLen = HeadLen + (all[pos + 2] | (all[pos + 3] << 8));
                // With 6 of those 9 bytes present the loop stops, and the 6 bytes, head included,
                // are read again on the next call.
                if (all.Length - pos < frameLen)
                {
                    break;
                }
                var frame = new byte[frameLen];
                Array.Copy(all, pos, frame, 0, frameLen);
                frames.Add(frame);
                pos += frameLen;
            }
            // When pos reaches the end the buffer becomes empty. It is replaced before any
            // callback, so if onMsg throws, later frames of this chunk are not delivered and not
            // parsed again.
            buf = new byte[all.Length - pos];
            Array.Copy(all, pos, buf, 0, buf.Length);

            foreach (var frame in frames)
            {
                // Id from the first two bytes, low byte first, the same order as the length.
                ushort msgId = (ushort)(frame[0] | (frame[1] << 8));
                object msg = null;
                // The ushort id widens to int to match the table's keys.
                if (MsgTypeDic.TryGetValue(msgId, out Type t))
                {
                    // The head is passed along with the payload, matching DevHead.Create, where
                    // Len is the struct size less the head.
                    msg = Convertor.BytesToStruct(frame, t);
                }
                // The raw flag is true when no struct was produced, and onMsg then gets the whole
                // frame, head included.
                onMsg(msgId, msg ?? frame, msg == null);
            }
        }
    }
}
