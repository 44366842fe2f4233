using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using elsalin.Tests.Jobs.Account;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev;
using Newtonsoft.Json.Linq;
using ns.garsator.global.def;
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
    /// A phone (the app started as the launcher starts it, in a load context of its own) with a
    /// simulated B3100 (SwVer 21, customer 1) in range and a user registered and logged in on its
    /// screen. This assembly's copy in the phone's context stores the device as bound through
    /// XDevManage, chooses it for control and runs the tests' bodies, which reach the app's objects.
    /// </summary>
    public class PropertyFixture : IDisposable
    {
        public const string GId = "5e1d2c3b-4a59-4687-9a0b-1c2d3e4f5a6b";
        public readonly SimDevice Sim;
        XDevBasic dev;
        public XDevBasic Dev => dev;
        readonly Phone phone;
        readonly object inApp;
        readonly Action<string[]> @do;
        readonly Func<string, string> see;

        public PropertyFixture() : this("")
        {
        }

        PropertyFixture(string _, [CallerFilePath] string src = "")
        {
            string table = (string)JArray.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(src), "../../../stubs/Plugin.BLE/devices.example.json")))[0]["keyTable"];
            string devices = Path.Combine(Path.GetTempPath(), $"elsalin_dev_{Guid.NewGuid()}.json");
            File.WriteAllText(devices, new JArray(new JObject { ["gid"] = GId, ["token"] = "0102030405060708", ["model"] = XDevAppModelDef.B3100, ["swVer"] = 21, ["keyTable"] = table, ["rssi"] = -50, ["flashId"] = "00112233445566778899aabbccddeeff" }).ToString());
            phone = new Phone(devices: devices);
            try
            {
                phone.AcceptPolicy();
                string no = Phone.NewNo();
                phone.Register(no, "pw1234");
                phone.Login(no, "pw1234");
                phone.See("同步数据成功");
                Type copy = phone.LoadFromAssemblyName(GetType().Assembly.GetName()).GetType(GetType().FullName);
                inApp = Activator.CreateInstance(copy, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { (Action<string[]>)phone.Do, (Func<string, string>)phone.See }, null);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        // in the phone's context
        PropertyFixture(Action<string[]> @do, Func<string, string> see)
        {
            this.@do = @do;
            this.see = see;
            Sim = ((SimBluetoothLE)CrossBluetoothLE.Current).SimAdapter.Devices[0];
            var dc = DataContext.Instance;
            Assert.True(dc.DevInfoMng.AddOrUpdateDevice(new XDev
            {
                GId = GId, OGId = Guid.NewGuid().ToString(), Model = XDevAppModelDef.B3100, SwVer = 21, Name = "B3100", From = "App,elsalin;",
                Ext = new XDevExt { TokenArr = new List<byte> { 1, 2, 3, 4, 5, 6, 7, 8 } }
            }).IsSuccess());
            dev = dc.DevInfoMng.GetDevice(GId);
            Assert.True(dc.SystemConfigManage.SetConcernDeviceGId(GId).IsSuccess());
            Do("tap 控制");
            See("Label: 运行中");
        }

        /// <summary>Runs a test's body in the phone's context, where this assembly's copy of the test runs it.</summary>
        public void Run(Action body, [CallerMemberName] string test = "")
        {
            if (null == phone)
            {
                body();
                return;
            }
            Type copy = inApp.GetType().Assembly.GetType(typeof(PropertyJobTests).FullName);
            try
            {
                copy.GetMethod(test).Invoke(Activator.CreateInstance(copy, inApp), null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public static bool Wait(Func<bool> cond, int ms = 15000)
        {
            return SpinWait.SpinUntil(() => { Thread.Sleep(50); return cond(); }, ms);
        }

        public void Do(params string[] commands) => @do(commands);

        /// <summary>Waits until a new printed line or the screen shows the text; gives what showed it.</summary>
        public string See(string text) => see(text);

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
            (inApp as IDisposable)?.Dispose();
            phone?.Dispose();
        }
    }
}
