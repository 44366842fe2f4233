/*
 * Checks two parts of the device model: that XDevFactory builds the right XDevBasic subclass for
 * each app model number, and that Sens3ConfigRule validates, converts and repairs a Sens3
 * proximity config. It also checks that a view model reports the send count it saves, and that the
 * summary function gives a known checksum. Every device is built through the same Create helper.
 */
using System;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.Control.Sens3;
using garsator.app.elsalin.ViewModel.Control.Sens3;
using garsator.app.elsalin.ViewModel.Dev;
using ns.garsator.global.def;
using ns.lib.common;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;
using Xunit;

namespace elsalin.Tests.App
{
    [Collection("App")]
    public class DevTests
    {
        static readonly IMyLog Log = AppFixture.Log;

        static XDevBasic Create(ushort model)
        {
            // A fresh GUID gives each created device its own id, and Ext is set so the factory
            // gets a non-null extension object.
            var xd = new XDev { GId = Guid.NewGuid().ToString(), Model = model, SwVer = 20, Ext = new XDevExt() };
            return XDevFactory.CreateXDev(Log, xd, false, null);
        }

        [Fact]
        public void FactoryPicksTheClassOfEachModel()
        {
            Assert.IsType<XDevS1100>(Create(XDevAppModelDef.S1100));
            Assert.IsType<XDevB1100>(Create(XDevAppModelDef.B1100));
            Assert.IsType<XDevB2100>(Create(XDevAppModelDef.B2100));
            Assert.IsType<XDevB2110>(Create(XDevAppModelDef.B2110));
            Assert.IsType<XDevB2220>(Create(XDevAppModelDef.B2220));
            Assert.IsType<XDevB3200>(Create(XDevAppModelDef.B3200));
            Assert.IsType<XDevB3100>(Create(XDevAppModelDef.B3100));
            Assert.IsType<XDevB3101>(Create(XDevAppModelDef.S3661));
            // Model 3 matches no class, so the factory returns null rather than throwing.
            Assert.Null(Create(3));
        }

        [Fact]
        public void Sens3ConfigConvertsBothWaysAndAdjusts()
        {
            // The cast throws unless the B2100 class implements ISens3Module, so the test also
            // checks that it does.
            ISens3Module mod = (ISens3Module)Create(XDevAppModelDef.B2100);
            var cfg = new Sens3Config
            {
                WhlStill = 1, CloseAct = mod.DefaultCloseAct, AwayAct = mod.DefaultAwayAct, VbrtSensLvl = 2, WhlMvSensLvl = 4,
                CheckStopTmoSec = 3, StartAvgRssi = -75, StartAvgWndMs = 1000, StartTailWndMs = 1000,
                StopAvgRssi = -78, StopAvgWndMs = 3000, StopTailWndMs = 3000, ExitOksSndCnt = 3
            };
            Assert.True(Sens3ConfigRule.IsConfigLegal(mod, cfg));
            // Converting to the device form and back must lose no field, or the comparison with
            // the original fails.
            Assert.Equal(cfg, Sens3ConfigRule.ConvertToSens3Cfg(Sens3ConfigRule.ConvertToDevSaBwSens3Cfg(cfg)));

            cfg.VbrtSensLvl = 9;
            cfg.StartAvgRssi = -40;
            // Level 9 and an average RSSI of -40 are each outside the module's allowed ranges,
            // which makes the whole config illegal.
            Assert.False(Sens3ConfigRule.IsConfigLegal(mod, cfg));
            var adj = Sens3ConfigRule.AdjustDevCtrlSens3Cfg(mod, cfg);
            Assert.Equal(mod.VbrtSensLvlItem.Default, adj.VbrtSensLvl);
            // The StopAvgRssi of -78 was already legal, and adjusting leaves it as it is.
            Assert.Equal(-78, adj.StopAvgRssi);
            Assert.True(Sens3ConfigRule.IsConfigLegal(mod, adj));

            // between whole counts the send count shown is the one saved
            var vm = new Sens3ManageViewModel(DevViewModelFactory.Create((XDevBasic)mod)) { Sens3ExitOksSndTmsPer = 0.0046 };
            // The description is the saved count followed by the suffix 次, so the text and
            // GetConfig must round 0.0046 the same way.
            Assert.Equal($"{vm.GetConfig().ExitOksSndCnt}次", vm.Sens3ExitOksSndTmsDesc);

            // 0xCBF43926 is the standard CRC-32 check value for the ASCII digits 1 to 9, so this
            // pins the summary to CRC-32.
            Assert.Equal(0xCBF43926u, Sens3ConfigRule.CalcDevGIdSummary(System.Text.Encoding.ASCII.GetBytes("123456789")));
        }
    }
}
