/*
 * Checks DevMsgDecoder, which takes bytes in arbitrary pieces and reports each whole frame through
 * a callback with its id and either a typed message or the raw bytes. Frames are built with the
 * protocol types' own encoders, joined and fed back in chunks of 1, 5, 16 or 100 bytes, so a frame
 * often straddles Append calls and the decoder must keep the unfinished tail between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ns.lib.common;
using ns.protocol.xdev;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.AutoLock;
using ns.protocol.xdev.sabw.dnmc;
using ns.protocol.xdev.sabw.ntf;
using ns.protocol.xdev.sabw.osk;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;
using ns.protocol.xdev.sabw.sens3;
using Xunit;

namespace elsalin.Tests.Protocol
{
    public class DevMsgDecoderTests
    {
        // Feeds the joined frames in chunks of the given size and collects what comes out.
        static List<(ushort Id, object Msg, bool Raw)> Decode(int chunk, params byte[][] frames)
        {
            // A single decoder sees every chunk, so a frame split between two Append calls is
            // joined from the bytes it kept.
            var all = frames.SelectMany(f => f).ToArray();
            var got = new List<(ushort, object, bool)>();
            var dec = new DevMsgDecoder();
            for (int i = 0; i < all.Length; i += chunk)
            {
                dec.Append(all.Skip(i).Take(chunk).ToArray(), (id, m, raw) => got.Add((id, m, raw)));
            }
            return got;
        }

        static byte[] Res<T>(ushort id, T msg, Func<T, DevHead, T> setHead)
        {
            // setHead writes the head made for this id and message type into the message, and the
            // struct is then serialized into a frame.
            return Convertor.StructToBytes(setHead(msg, DevHead.Create(id, typeof(T))));
        }

        [Fact]
        public void LoginBatchSplitIntoBleChunksComesOutAsRequests()
        {
            var key = Enumerable.Range(1, 10).Select(i => (byte)i).ToArray();
            // With 16-byte chunks the three requests cross chunk borders, yet each comes out
            // decoded, in order and not raw.
            var got = Decode(16,
                DevFastLoginReq.ToBin(7, key),
                DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetSens3CfgReq, 8),
                DevU8SeqU8ParamReq.ToBin((ushort)DevSaBwMsgId.InfoBindResultReq, 9, 1));

            Assert.Equal(3, got.Count);
            var login = (DevFastLoginReq)got[0].Msg;
            Assert.Equal((ushort)MsgId.En.DevFastLoginReq, got[0].Id);
            Assert.Equal(7, login.Seq);
            Assert.Equal(key, login.EnSecureKey);
            Assert.Equal(8, ((DevU8SeqReq)got[1].Msg).Seq);
            Assert.Equal(1, ((DevU8SeqU8ParamReq)got[2].Msg).Param);
            Assert.All(got, g => Assert.False(g.Raw));
        }

        [Fact]
        public void ConfigRequestsRoundTrip()
        {
            var sens3 = new DevSaBwSens3Cfg { Flg = 0x0203, VbrtLvl = 4, StartFlt = new DevSaBwSens3AvgTailRssiFlt { AvgRssi = -70 } };
            var osk = DevSaBwOSKCfg.GetDefault();
            osk.DisarmEfctSec = 0xFFEE;
            // Five-byte chunks; the values make every byte of a multi-byte field count: 0xFFEE for
            // a two-byte field and 0xA1B2C3D4 for a four-byte one.
            var got = Decode(5,
                Convertor.StructToBytes(DevSaBwSetSens3CfgReq.Encode(1, sens3)),
                DevSaBwSetOSKCfgReq.ToBin(2, osk),
                DevSaBwSetBindInfoV2Req.ToBin(3, new byte[] { 9, 8 }, 0xA1B2C3D4, new byte[8]),
                DevSaBwSendKeyReq.ToBin(4, (byte)DevSaBwAppKeyDef.Unlock, 0));

            var s = ((DevSaBwSetSens3CfgReq)got[0].Msg).Cfg;
            Assert.Equal(0x0203, s.Flg);
            Assert.Equal(-70, s.StartFlt.AvgRssi);
            Assert.Equal(0xFFEE, ((DevSaBwSetOSKCfgReq)got[1].Msg).Cfg.DisarmEfctSec);
            var bind = (DevSaBwSetBindInfoV2Req)got[2].Msg;
            Assert.Equal(0xA1B2C3D4, bind.FIdSummary);
            // The two-byte key fills the front of SecureKeyArr and the byte after it is 0.
            Assert.Equal(new byte[] { 9, 8, 0 }, bind.SecureKeyArr.Take(3));
            Assert.Equal((byte)DevSaBwAppKeyDef.Unlock, ((DevSaBwSendKeyReq)got[3].Msg).Key);
        }

        [Fact]
        public void RepliesAndNotificationsCastToTheAppTypes()
        {
            var login = Res((ushort)MsgId.En.DevFastLoginRes, new DevU8SeqS8RsltRes { Seq = 7, Rslt = -5 }, (m, h) => { m.MsgHead = h; return m; });
            var lockCfg = Res((ushort)DevSaBwMsgId.GetAutoLockCfgRes,
                new DevSaBwSGAutoLockCfgRes { Cfg = new DevSaBwAutoLockCfg { Sec = 300 } }, (m, h) => { m.MsgHead = h; return m; });
            var ntf = Res((ushort)DevSaBwMsgId.Dnmc_V3_Ntf,
                new DevSaBwDnmc_V3_Ntf { DnmcV3 = new DevSaBwDnmc_V3 { WorkState = 2, InputVolIn10Mv = 1234 } }, (m, h) => { m.MsgHead = h; return m; });

            // Chunks of one byte mean every frame is assembled byte by byte.
            var got = Decode(1, login, lockCfg, ntf);

            // The Rslt of -5 comes back unchanged, so the field is read signed.
            Assert.Equal(-5, ((DevU8SeqS8RsltRes)got[0].Msg).Rslt);
            Assert.Equal(300, ((DevSaBwSGAutoLockCfgRes)got[1].Msg).Cfg.Sec);
            Assert.Equal(1234, ((DevSaBwDnmc_V3_Ntf)got[2].Msg).DnmcV3.InputVolIn10Mv);
        }

        [Fact]
        public void UnknownIdOrShortFrameComesRawAndPartialFrameWaits()
        {
            var unknown = new byte[] { 64, 0, 1, 0, 5 };
            var shortLogin = new byte[] { (byte)MsgId.En.DevFastLoginRes, 0, 1, 0, 7 };
            var whole = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetDnmcReq, 1);

            // The unknown id and the login reply too short for its struct each come out as raw
            // bytes, while the three-byte start of a request waits for more and yields nothing,
            // hence two results.
            var got = Decode(100, unknown, shortLogin, whole.Take(3).ToArray());

            Assert.Equal(2, got.Count);
            Assert.True(got[0].Raw);
            Assert.Equal(unknown, (byte[])got[0].Msg);
            Assert.True(got[1].Raw);
        }
    }
}
