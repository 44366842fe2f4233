/*
 * Tests the property page and the diagnostic pages of the fixture's simulated B3100. Each test
 * wraps its body in fx.Run, so the body runs in the phone's load context, where dev is the app's
 * own device object. There the body drives the screen with fx.Do and fx.See and polls the device's
 * cached values with Wait. Most bodies begin with fx.Open, which returns to the main tab from
 * wherever the previous test stopped. All tests share one phone and one device, so values a test
 * changes, such as levels or the motor lock, carry over into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.DevMod;
using garsator.app.elsalin.Pages.Property;
using garsator.app.elsalin.ViewModel;
using garsator.app.elsalin.ViewModel.Dev;
using ns.garsator.global.def;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.emotor;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.wave;
using Xamarin.Forms;
using Xunit;

namespace elsalin.Tests.Jobs.Property
{
    // the device's properties and diagnostic pages, one job a test
    [Collection("Property")]
    public class PropertyJobTests
    {
        readonly PropertyFixture fx;
        /// <summary>
        /// Taken from the fixture in the constructor; inside the phone's context it is the bound
        /// device that the app itself uses.
        /// </summary>
        readonly XDevBasic dev;

        public PropertyJobTests(PropertyFixture fx)
        {
            this.fx = fx;
            dev = fx.Dev;
        }

        /// <summary>
        /// Fails the test when the condition is still false after the fixture's default 15 seconds
        /// of polling.
        /// </summary>
        static void Wait(Func<bool> cond) => Assert.True(PropertyFixture.Wait(cond));

        /// <summary>
        /// The current lock condition. Reading it throws while no lock info has arrived, so callers
        /// first wait for HasValue.
        /// </summary>
        byte Cdn => dev.DevLockEmotorCdnInfo.Value.CurrCdn;

        [Fact]
        public void LoadsTheInfo() => fx.Run(() =>
        {
            fx.Open();
            // The page reads these values from the device, and the labels are checked only after
            // both have arrived.
            Wait(() => dev.VbrtInfo.HasValue && dev.AutoLockMod.Cfg.HasValue);
            string s = fx.See("Label: 0 0:");
            Assert.Contains("Label: B3100\n  Label: 软件版本\n  Label: 1.5", s);
            Assert.Contains("Label: 蓝牙状态\n  Label: 运行中", s);
            Assert.Contains($"lbVbrtSendLvl Label: {dev.VbrtInfo.Value.Lvl}", s);
            // a read marks the vibration info loaded, so a view model built later shows it
            Assert.True(dev.VbrtInfoLoadTms > 0);
            // A view model built after the read shows the same level as the label.
            var vm = DevViewModelFactory.Create(dev);
            Assert.Equal($"{dev.VbrtInfo.Value.Lvl}", vm.VbrtSensLvlDesc);
            (vm as IDisposable)?.Dispose();
        });

        [Fact]
        public void SlidersSendAndShowTheReply() => fx.Run(() =>
        {
            fx.Open();
            Wait(() => dev.VbrtInfo.HasValue && dev.WhlMvInfo.HasValue && dev.SifInfo.HasValue);
            // The slider positions are chosen so the device ends at levels 8 and 6 and an
            // overspeed volume of 20, which the next wait checks.
            fx.Do("slide sldVbrtSensLvl 0.008", "slide sldWhlMvSensLvl 0.006", "slide sldOverspdVol 0.02");
            Wait(() => dev.VbrtInfo?.Lvl == 8 && dev.WhlMvInfo?.Lvl == 6 && dev.SifInfo?.OverSpdVol == 20);
            string s = fx.See("lbOverspdVol Label: 20");
            Assert.Contains("lbVbrtSendLvl Label: 8", s);
            Assert.Contains("lbWhlMvSendLvl Label: 6", s);
            fx.Do("tap 默认");
            // The default button puts the vibration level back to the parameter's default value.
            Wait(() => dev.VbrtInfo?.Lvl == dev.ArmVbrtSensLvlParam.Default);
        });

        [Fact]
        public void MotorLockSwitchWritesOnlyTheUsersChange() => fx.Run(() =>
        {
            fx.Open();
            Wait(() => dev.DevLockEmotorCdnInfo.HasValue);
            // The switch state depends on what earlier tests left. When the lock is on, it is
            // first turned off, so the tap that follows always switches it from off to on.
            if ((byte)DevLockEmotorCdnDef.VbrtAlmOrWhlMove == Cdn)
            {
                fx.See("swLockEmotor Switch: on\n");
                fx.Do("tap swLockEmotor");
                Wait(() => (byte)DevLockEmotorCdnDef.Forbiden == Cdn);
            }
            fx.See("swLockEmotor Switch: off\n");
            fx.Do("tap swLockEmotor");
            Wait(() => (byte)DevLockEmotorCdnDef.VbrtAlmOrWhlMove == Cdn);

            // a page opened on a locked motor shows it and sends nothing back
            int updates = 0;
            // Counts lock-condition updates while a new page opens. The single expected update is
            // the page's read; another one would mean the page wrote its switch state back.
            EventHandler<DevGIdTStruEventArgs<DevLockEmotorCdnInfo>> count = (o, e) => updates++;
            dev.LockEmotorCdnInfoUpdateEvent += count;
            fx.Open();
            fx.See("swLockEmotor Switch: on");
            // The pause gives any write time to arrive before the count is checked.
            Thread.Sleep(500);
            dev.LockEmotorCdnInfoUpdateEvent -= count;
            Assert.Equal(1, updates);
        });

        [Fact]
        public void WorkStateToneVolumes() => fx.Run(() =>
        {
            // The tone-volume module is reached by casting the device object itself, not through a
            // property.
            var mod = (IWorkStateToneVolMod)dev;
            fx.Open();
            Wait(() => mod.WorkStateToneVol.HasValue);
            // Restores the defaults, moves the slider to 0.5, then goes back, which brings up the
            // save question.
            fx.Do("tap 工作模式提示音音量", "tap 恢复默认", "slide Slider#1 0.5", "tap back.png");
            fx.See("是否保存?");
            fx.Do("answer 保存");
            // After saving, the device holds an entry-arm volume of 50, matching the slider at
            // 0.5, and a pre-alarm volume of 100.
            Wait(() => mod.WorkStateToneVol?.EnterArmVol == 50 && mod.WorkStateToneVol?.PreAlmVol == 100);
            fx.Do("tap 工作模式提示音音量");
            Assert.Contains("Slider#1: 0.5", fx.See("== WorkStateVolSetPage"));
            // One-key mute sets the volumes to zero, which are saved and checked on the device in
            // the same way.
            fx.Do("tap 一键静音", "tap back.png");
            fx.See("是否保存?");
            fx.Do("answer 保存");
            Wait(() => mod.WorkStateToneVol?.EnterArmVol == 0 && mod.WorkStateToneVol?.EnterDisarmVol == 0);
        });

        [Fact]
        public void LearnsRemoteKeysWithTheLearnKeys() => fx.Run(() =>
        {
            // An unlock key puts the simulator in the disarmed state before learning starts.
            dev.SendAppKey(DevSaBwAppKeyDef.Unlock, 0);
            Wait(() => fx.Sim.Logic.WorkState == (byte)DevSaBwWorkState.Disarm);
            fx.Open();
            // The remote index is set to the second remote before its unlock key is learned.
            fx.Do("tap 学习遥控器", "tap lbRCtrlIndexDesc", "answer 第二把");
            fx.See("lbRCtrlIndexDesc Label: 第二把");
            fx.Do("tap btnLrnUnlock");
            fx.See("[loading] 听到Bi~");
            // The learn button moves the simulator into its learn state while the loading prompt
            // shows.
            Wait(() => fx.Sim.Logic.WorkState == (byte)DevSaBwWorkState.Learn);
            fx.See("[loading] end");
        });

        [Fact]
        public void ConfigPagesReadChangeSave() => fx.Run(() =>
        {
            fx.Open();
            // All four configs must have been read before their pages are opened, so the pages
            // start from the device's values.
            Wait(() => ((IMKeyCfgMod)dev).MKeyCfg.HasValue && dev.OSKMod.Cfg.HasValue && dev.NfcMod.Cfg.HasValue && dev.AutoLockMod.Cfg.HasValue);
            fx.Do("tap 钥匙骑行配置", "tap 解锁模式", "tap 保存");
            fx.See("发送成功");
            fx.Do("tap 启停按钮配置", "tap 解锁模式", "type Entry#1 30", "tap 保存");
            fx.See("发送成功");
            fx.Do("tap NFC配置", "tap 解锁模式", "tap 保存");
            fx.See("发送成功");
            // a duration that is not a number shows the default that replaces it
            fx.Do("tap 自动落锁配置", "type Entry#1 abc");
            // The expected text comes from the module's range default, so the check follows
            // whatever default the module defines.
            fx.See($"Entry#1: {dev.AutoLockMod.SecRange.Default}\n");
            fx.Do("type Entry#1 120", "tap 保存");
            fx.See("发送成功");
            // Each save reaches the device: the unlock-mode choice gives off states of 2, the
            // start-stop entry gives 30 seconds and the auto-lock entry gives 120.
            Wait(() => ((IMKeyCfgMod)dev).MKeyCfg?.MKOffToState == 2 && dev.OSKMod.Cfg?.DisarmEfctSec == 30
                && dev.NfcMod.Cfg?.OffToWorkState == 2 && dev.AutoLockMod.Cfg?.Sec == 120);

            // a new property page reads them again
            fx.Open();
            fx.Do("tap 自动落锁配置");
            fx.See("Entry#1: 120");
        });

        [Fact]
        public void ResetsTheDevice() => fx.Run(() =>
        {
            fx.Open();
            Wait(() => dev.VbrtInfo.HasValue);
            fx.Do("slide sldVbrtSensLvl 0.009");
            // The level is set to 9 so that the restart shows a visible change, back to 5 on the
            // reopened page.
            Wait(() => dev.VbrtInfo?.Lvl == 9);
            fx.Do("tap 重启设备");
            fx.See("发送命令成功");
            fx.Open();
            fx.See("lbVbrtSendLvl Label: 5");
        });

        [Fact]
        public void PlaysCustomerWaves() => fx.Run(() =>
        {
            fx.Open();
            // Customer code 0001 matches the customer 1 of the simulated device.
            fx.See("lbCustomerCode Label: 0001");
            fx.Do("tap 系统调试", "tap 短鸣");
            fx.See("[loading] 命令已发送");
            fx.See("[loading] end");

            // a raw wave of more than 40 levels
            var levels = Enumerable.Range(0, 48).Select(i => new DevXRawWaveLvlItem((byte)(i % 2), 3)).ToList();
            var waves = new List<Action_T_Wave<XRawWave>> { new Action_T_Wave<XRawWave> { Action = "long", Wave = new XRawWave(1000, levels) } };
            // BeginInvokeOnMainThread queues the push on the UI thread. The test then waits for
            // the page's long button to appear before tapping it.
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushModalAsync(
                new CustomerWavePage(ViewModelContext.Instance.GetCurrConcertDeviceVm(), waves)));
            fx.See("Button: long");
            fx.Do("tap long");
            fx.See("[loading] 命令已发送");
            fx.See("[loading] end");
        });

        [Fact]
        public void DiagnosticPages() => fx.Run(() =>
        {
            fx.Open();
            // text that is not a number sends nothing instead of ending the app
            fx.Do("tap 坐垫锁控制参数测试", "type enOpenMs abc", "tap Set Config", "type enOpenMs 1500", "tap Set Config", "tap Get Config");
            fx.See("lbOpenMs Label: 1500");
            fx.Do("tap Back", "tap FlashId测试", "tap Get flash id");
            // The flash id comes from the fixture's device entry and is shown as spaced hex bytes.
            fx.See("lbFlashId Label: 00 11 22 33 44 55 66 77 88 99 AA BB CC DD EE FF");
            fx.Do("tap Back", "tap 用户遥控器按键测试", "tap Set User Key", "tap Read User Key");
            fx.See("lbUserKey00 Label: 0B 1A 81");
            fx.Do("tap Back", "tap 电机锁测试", "tap Enable Lock Emotor", "tap Get Lock Emotor");
            Wait(() => (byte)DevLockEmotorCdnDef.VbrtAlmOrWhlMove == Cdn);
            fx.Do("tap Disable Lock Emotor", "tap Get Lock Emotor");
            Wait(() => (byte)DevLockEmotorCdnDef.Forbiden == Cdn);
            // An invalid interval is sent first, then valid values. The refresh switch then shows
            // a reading that ends in mv.
            fx.Do("tap Back", "tap 电量估算参数测试", "type enSamIntMs abc", "tap Set EQEst config", "type enSamIntMs 200", "type enSamPts 16", "tap Set EQEst config", "tap swRefreshVol");
            fx.See("mv");
            // The remote data page is left with a hardware back, which must land on the property
            // page.
            fx.Do("tap Back", "tap 遥控器数据信息测试", "tap 获取Remote DB_3信息", "back");
            fx.See("== SaBwPropertyPage");
        });

        // B3200 has the NFC and auto-lock configs but no OSK module
        [Fact]
        public void B3200OffersNoOskConfig() => fx.Run(() =>
        {
            // A B3200 made directly by the factory, without binding it, is enough to check which
            // config modules it has.
            var b3200 = XDevFactory.CreateXDev(DataContext.Instance.Logger, new XDev { GId = Guid.NewGuid().ToString(), Model = XDevAppModelDef.B3200, SwVer = 21, Ext = new XDevExt() }, false, null);
            Assert.Null(b3200.OSKMod);
            Assert.NotNull(b3200.NfcMod);
            Assert.NotNull(b3200.AutoLockMod);
        });
    }
}
