using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Droid;
using garsator.app.elsalin.ViewModel.Login;
using garsator.app.elsalin.ViewModel.Regist;
using Newtonsoft.Json.Linq;
using ns.tellania.xdevdata.dev;
using Plugin.BLE;
using Plugin.BLE.Sim;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace elsalin.Tests.Jobs.Property
{
    [CollectionDefinition("Property", DisableParallelization = true)]
    public class PropertyCollection : ICollectionFixture<PropertyFixture>
    {
    }

    /// <summary>
    /// The app started as the launcher starts it, a user logged in through the view models, and a
    /// simulated B3100 (SwVer 21, customer 1) stored as bound through XDevManage, chosen for control
    /// and working; the tests drive its SaBwPropertyPage on the text screen.
    /// </summary>
    public class PropertyFixture : IDisposable
    {
        public const string GId = "5e1d2c3b-4a59-4687-9a0b-1c2d3e4f5a6b";
        public readonly SimDevice Sim;
        XDevBasic dev;
        public XDevBasic Dev => dev;
        readonly StringWriter log = new StringWriter();
        readonly TextWriter printed, console = Console.Out;
        int seen;

        public PropertyFixture() : this("")
        {
        }

        PropertyFixture(string _, [CallerFilePath] string src = "")
        {
            string table = (string)JArray.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(src), "../../../stubs/Plugin.BLE/devices.example.json")))[0]["keyTable"];
            var ble = new SimBluetoothLE(new[] { new SimDeviceInfo { GId = GId, Token = "0102030405060708", Model = 10, SwVer = 21, KeyTable = table, Rssi = -50, FlashId = "00112233445566778899aabbccddeeff" } });
            CrossBluetoothLE.Current = ble;
            Sim = ble.SimAdapter.Devices[0];
            Console.SetOut(printed = TextWriter.Synchronized(log));
            try
            {
                Start();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        void Start()
        {
            // DataContext is one per process and may have been made by an earlier test on a bare
            // platform: the app's start makes it again, with the services MainActivity registers.
            typeof(DataContext).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Host.Start(typeof(MainActivity));
            if (Wait(() => Host.Show().Contains("== PrivatePolicyPage"), 3000))
            {
                Do("tap 我已阅读并接受该协议");
            }

            string no = Jobs.Account.Phone.NewNo();
            var reg = new NoRegistViewModel { HasAcceptPrivatePolicy = true, No = no, Pwd = "pw1234", ConfirmPwd = "pw1234" };
            Assert.True(reg.RequestSmsVerifyCode().Result.IsSuccess());
            reg.VerCode = TestEnv.Server.LastSmsCode("86 " + no);
            Assert.True(reg.NoRegist().Result.IsSuccess());
            Assert.True(new LoginViewModel(Xamarin.Forms.DependencyService.Get<ns.lib.common.IMyLog>()) { HasAcceptPrivatePolicy = true, User = no, Pwd = "pw1234" }.Login().Result.IsSuccess());
            if (Wait(() => Host.Show().Contains("== LoginPage"), 3000))
            {
                Do("tap 返回继续浏览");
            }

            var dc = DataContext.Instance;
            Assert.True(dc.DevInfoMng.AddOrUpdateDevice(new XDev
            {
                GId = GId, OGId = Guid.NewGuid().ToString(), Model = 10, SwVer = 21, Name = "B3100", From = "App,elsalin;",
                Ext = new XDevExt { TokenArr = new List<byte> { 1, 2, 3, 4, 5, 6, 7, 8 } }
            }).IsSuccess());
            dev = dc.DevInfoMng.GetDevice(GId);
            Assert.True(dc.SystemConfigManage.SetConcernDeviceGId(GId).IsSuccess());
            Do("tap 控制");
            See("Label: 运行中");
        }

        public static bool Wait(Func<bool> cond, int ms = 15000)
        {
            return SpinWait.SpinUntil(() => { Thread.Sleep(50); return cond(); }, ms);
        }

        public void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                string msg = Host.Command(c);
                Assert.True(msg == null, c + ": " + msg);
            }
        }

        /// <summary>Waits until a new printed line or the screen shows the text; gives the screen.</summary>
        public string See(string text)
        {
            string screen = null;
            Assert.True(Wait(() =>
            {
                string lines;
                lock (printed)
                {
                    lines = log.ToString();
                }
                int at = lines.IndexOf(text, seen, StringComparison.Ordinal);
                seen = at >= 0 ? at + text.Length : seen;
                screen = Host.Show();
                return at >= 0 || screen.Contains(text);
            }), $"'{text}' not seen on:\n{screen}");
            return screen;
        }

        /// <summary>From wherever the last test left it: back to the Control tab, then the config image.</summary>
        public string Open()
        {
            for (int i = 0; i < 5 && !Host.Show().StartsWith("== NavMainPage"); i++)
            {
                Host.Command("back");
            }
            Do("tap configImgBtn");
            return See("lbVbrtSendLvl Label: ");
        }

        public void Dispose()
        {
            dev?.StopBleConnector();
            Host.Stop();
            Console.SetOut(console);
        }
    }
}
