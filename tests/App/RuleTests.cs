/*
 * Checks the app's rule helpers without a device or server: inclusive legal ranges and membership
 * sets, version strings compared segment by segment, and turning the sensor-lock config into the
 * form the device takes.
 */
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.Control.SensLock;
using ns.tellania.xdevdata.dev.control;
using System.Collections.Generic;
using Xunit;

namespace elsalin.Tests.App
{
    public class RuleTests
    {
        [Fact]
        public void RangeIsInclusiveAndCollectionChecksMembers()
        {
            // Both bounds are legal and one step past either is not: -100 and -60 pass, -101 and
            // -59 fail.
            var rssi = new VaRangeAlm_T<sbyte> { Min = -100, Max = -60, Default = -75 };
            Assert.True(rssi.IsLegal(-100));
            Assert.True(rssi.IsLegal(-60));
            Assert.False(rssi.IsLegal(-59));
            Assert.False(rssi.IsLegal(-101));

            // The list gives the members and the second argument the default, so Default reads
            // back as 1.
            var col = new VaCollect_T<byte>(new List<byte> { 1, 2 }, 1);
            Assert.True(col.IsContain(2));
            Assert.False(col.IsContain(0));
            Assert.Equal(1, col.Default);
        }

        [Fact]
        public void CompareVersionIsNumericPerSegment()
        {
            // Segments compare as numbers, so "1.10" beats "1.9" (10 > 9) where a text compare
            // would not; a trailing "0" segment still counts as greater, and an empty string ranks
            // below "1.0".
            Assert.Equal(1, AppNewVersionInfo.CompareVersion("1.10", "1.9"));
            Assert.Equal(-1, AppNewVersionInfo.CompareVersion("1.0.31", "1.0.32"));
            Assert.Equal(1, AppNewVersionInfo.CompareVersion("1.2.0", "1.2"));
            Assert.Equal(0, AppNewVersionInfo.CompareVersion("1.0.31", "1.0.31"));
            Assert.Equal(-1, AppNewVersionInfo.CompareVersion("", "1.0"));
        }

        [Fact]
        public void SensLockConfigToDevice()
        {
            DevCtrlSensLockCfg cfg = SensLockConfigRule.GetDefault();
            Assert.True(SensLockConfigRule.IsLegal(cfg));
            cfg.VbrtSamPeroidMs = 950;
            cfg.AutoLock = 1;
            var s = SensLockConfigRule.FetchDevSaBwSensLockCfg(cfg);
            // 950 ms becomes 9 in 100 ms units, so the conversion drops the remainder rather than
            // rounding up to 10.
            Assert.Equal(9, s.VbrtSamPeroid100Ms);
            Assert.Equal(30, s.DisAlmInt100Ms);
            Assert.Equal(0x83, s.Flg);

            // -69 makes the config illegal.
            cfg.RssiTh = -69;
            Assert.False(SensLockConfigRule.IsLegal(cfg));
            Assert.Equal(400, SensLockConfigRule.CalcDistance(-80));
        }
    }
}
