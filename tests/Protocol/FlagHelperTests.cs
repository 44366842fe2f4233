/*
 * Checks the static bit helpers of several device flags: each setter returns a value with only its
 * own bits changed, and each getter reads them back.
 */
using ns.garsator.global.def;
using ns.protocol.xdev;
using ns.protocol.xdev.sabw.AutoLock;
using ns.protocol.xdev.sabw.mkey;
using ns.protocol.xdev.sabw.osk;
using ns.protocol.xdev.sabw.sens;
using ns.protocol.xdev.sabw.sens3;
using Xunit;

namespace elsalin.Tests.Protocol
{
    public class FlagHelperTests
    {
        [Fact]
        public void AutoLockFlagsSetAndClearTheirOwnBits()
        {
            byte f = DevSaBwAutoLockCfgFlg.SetOksEn(0, true);
            f = DevSaBwAutoLockCfgFlg.SetNoBleClnt(f, true);
            // Setting both from 0 gives 0x05, so OksEn is bit 0 and NoBleClnt bit 2; clearing
            // OksEn leaves 0x04.
            Assert.Equal(0x05, f);
            Assert.True(DevSaBwAutoLockCfgFlg.GetOksEn(f));
            Assert.False(DevSaBwAutoLockCfgFlg.GetDisarmEn(f));
            Assert.Equal(0x04, DevSaBwAutoLockCfgFlg.SetOksEn(f, false));
        }

        [Fact]
        public void MKeyAndSensLockFlagsUseTheirDefinedBits()
        {
            // 0x01 becomes 0x81, so En is bit 7; the three sens-lock setters together set bits 0,
            // 1 and 7.
            Assert.Equal(0x81, DevSaBwMKeyFlg.SetEn(0x01, true));
            Assert.False(DevSaBwMKeyFlg.GetEn(DevSaBwMKeyFlg.SetEn(0xFF, false)));
            Assert.Equal(0x83, DevSaBwSensLockFlg.SetAutoLock(DevSaBwSensLockFlg.SetWhlStill(DevSaBwSensLockFlg.SetVbrtInact(0, true), true), true));
        }

        [Fact]
        public void Sens3FieldsDoNotOverlap()
        {
            // Starting from all ones shows each setter leaves the other fields alone: ChkWhl and
            // DisarmNoSense are still set afterwards.
            ushort f = DevSaBwSens3Flg.SetCloseAct(0xFFFF, 2);
            f = DevSaBwSens3Flg.SetAwayAct(f, 1);
            f = DevSaBwSens3Flg.SetNotChkVbrt(f, false);

            Assert.Equal(2, DevSaBwSens3Flg.GetCloseAct(f));
            Assert.Equal(1, DevSaBwSens3Flg.GetAwayAct(f));
            Assert.True(DevSaBwSens3Flg.GetChkWhl(f));
            Assert.False(DevSaBwSens3Flg.GetNotChkVbrt(f));
            Assert.True(DevSaBwSens3Flg.GetDisarmNoSense(f));
        }

        [Fact]
        public void Sens3ExitOksSndCntComposesAndDecomposes()
        {
            // 0xA7 becomes 0xA3: the upper nibble 0xA is kept and the count 3 replaces the low
            // bits.
            byte c = DevSaBwSens3Cfg.ComposeExitOksSndCnt(0xA7, 3);
            byte cnt = 0;
            DevSaBwSens3Cfg.DecomposeExitOksSndCnd(c, ref cnt);

            Assert.Equal(0xA3, c);
            Assert.Equal(3, cnt);
        }

        [Fact]
        public void OskSendCountKeepsTheReservedNibble()
        {
            // 0x5F becomes 0x52: the high nibble 5 stays and the count 2 fills the low nibble.
            byte b = DevSaBwOSKCfg.SetSndCnt(0x5F, 2);
            Assert.Equal(0x52, b);
            Assert.Equal(2, DevSaBwOSKCfg.GetSndCnt(b));
        }

        [Fact]
        public void SeqAdvancesOnEachReadAndModelNamesComeFromTheTable()
        {
            // Seq is read twice in one expression and the two values differ, so each read advances
            // it; an id missing from the model table gives null.
            Assert.NotEqual(DevU8SeqUtil.Seq, DevU8SeqUtil.Seq);
            Assert.Equal("B2110", DevModelInfo.GetModelName(XDevAppModelDef.B2110));
            Assert.Null(DevModelInfo.GetModelName(3));
        }
    }
}
