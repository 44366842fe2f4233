/*
 * Drives the app through a Phone text screen with Do and See steps against simulated BLE devices.
 * Each test writes its own devices JSON file, built from the example device's key table. Chosen
 * then registers a new user, binds the device, selects it for control and waits until it runs. The
 * tests cover connect and disconnect, the remote keys, Sens3 proximity settings and pairing, and
 * sens-lock settings that are written to the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using elsalin.Tests.Jobs.Account;
using Newtonsoft.Json.Linq;
using ns.garsator.global.def;
using Xunit;

namespace elsalin.Tests.Jobs.Control
{
    // Vehicle control and the proximity settings on the text screen, against a simulated device
    // bound and chosen through the app.
    [Collection("Account")]
    public class ControlJobTests
    {
        /// <summary>
        /// CallerFilePath supplies this source file's path when the code is compiled, so the
        /// example file is found three folders up wherever the tests run from.
        /// </summary>
        static string Example([CallerFilePath] string src = "") => Path.Combine(Path.GetDirectoryName(src), "../../../stubs/Plugin.BLE/devices.example.json");

        // a devices file holding one simulated device
        static string Devices(JObject dev)
        {
            // The simulated device takes the key table of the first device in the example file.
            dev["keyTable"] = JArray.Parse(File.ReadAllText(Example()))[0]["keyTable"];
            dev["rssi"] = -50;
            // A GUID in the name gives every call its own temporary file, so two tests never share
            // a devices file.
            string path = Path.Combine(Path.GetTempPath(), $"elsalin_ctl_{Guid.NewGuid()}.json");
            File.WriteAllText(path, new JArray(dev).ToString());
            return path;
        }

        static JObject Dev(int model, int swVer) => new JObject { ["gid"] = "", ["model"] = model, ["swVer"] = swVer };

        // a new user with the (unbound) device bound, chosen for control and working, on the Control tab
        static Phone Chosen(string devices)
        {
            var p = new Phone(devices: devices);
            string no = Phone.NewNo();
            p.AcceptPolicy();
            p.Register(no, "pw1234");
            p.Login(no, "pw1234");
            p.See("同步数据成功");
            p.Do("tap 设备", "tap 绑定添加设备", "tap 开始绑定");
            p.See("绑定结果:成功");
            p.Do("tap back.png", "item lvDevList 0");
            // See returns the screen text, so when the chosen row doesn't show the control icon
            // yet, the collapse arrow is tapped to show it.
            if (!p.See("lvDevList").Contains("set_control.png"))
            {
                p.Do("tap left_arrow_collapse.png");
            }
            p.Do("tap set_control.png", "tap 控制");
            p.See("Label: 运行中");
            return p;
        }

        [Fact]
        public void ConnectAndStop()
        {
            // an S1100 below SwVer 17 logs in with the normal login
            using var p = Chosen(Devices(Dev(XDevAppModelDef.S1100, 16)));
            // The first tap on btnStartNetWork disconnects, leaving the state 停止 and the button
            // 连接设备. The second tap reconnects, and the button then reads 断开连接.
            p.Do("tap btnStartNetWork");
            Assert.Contains("Label: 停止", p.See("Button: 连接设备"));
            p.Do("tap btnStartNetWork");
            Assert.Contains("Button: 断开连接", p.See("Label: 运行中"));
        }

        [Fact]
        public void KeysChangeTheDeviceState()
        {
            string prefs;
            var b2110 = Dev(XDevAppModelDef.B2110, 18);
            // A flash id lets the second run find the device only by its flash-id advert.
            b2110["flashId"] = "00112233445566778899aabbccddeeff";
            using (var p = Chosen(Devices(b2110)))
            {
                // The prefs path is kept so that a second Phone can start from the state this
                // session saved.
                prefs = p.Prefs;
                p.Do("tap lockImgBtn");
                p.See("Label: 锁车(布防)");
                p.Do("tap callImgBtn");
                p.See("Label: 寻车模式");
                p.Do("tap startImgBtn");
                p.See("Label: 启动");
                p.Do("tap unlockImgBtn");
                p.See("Label: 解锁(撤防)");
            }
            // the same device found again only by its flash-id advert logs in with the bind info V2
            var dev = JArray.Parse((string)JObject.Parse(File.ReadAllText(prefs))["deviceCache"])[0];
            b2110["gid"] = dev["gId"];
            // Each token byte becomes two lowercase hex digits; for example, 10 gives "0a".
            b2110["token"] = string.Concat(dev["ext"]["tokenArr"].Select(b => ((byte)b).ToString("x2")));
            b2110["name"] = "B2110";
            b2110["adv"] = new JArray("fid");
            // Reusing the prefs lets the new Phone reconnect with no login or bind steps.
            using (var p = new Phone(prefs, Devices(b2110)))
            {
                p.See("Label: 运行中");
                p.See("Label: 0.6V");
            }
        }

        [Fact]
        public void Sens3Settings()
        {
            using var p = Chosen(Devices(Dev(XDevAppModelDef.B2110, 18)));
            p.Do("tap 设置");
            p.See("获取配置数据成功");
            p.Do("tap 打开自动感应");
            p.See("去配对？");
            p.Do("answer 去配对");
            p.See("== Sens3BlePairPage");
            p.Do("tap 点我开始配对");
            p.See("如果未配对成功");
            p.Do("answer 返回");
            p.See("Label: 已配对");
            p.Do("tap 靠近感应动作");
            p.See("== Sens3CloseActPage");
            // Choosing the second list entry and going back sets the close action to 移动点火.
            p.Do("item lvList 1", "back");
            p.See("Label: 移动点火");
            // between two whole thresholds the distance shown is that of the one saved (69 is 3.9米)
            p.Do("tap swDisarmNoSense", "slide Slider#1 0.0696");
            p.See("Label: 3.9米");
            p.Do("slide Slider#1 0.07", "tap 保存");
            p.See("参数已保存");
            // a reload after reconnecting shows what the device keeps
            p.Do("tap back.png", "tap btnStartNetWork");
            p.See("Button: 连接设备");
            p.Do("tap btnStartNetWork");
            p.See("Label: 运行中");
            p.Do("tap 设置");
            string s = p.See("获取配置数据成功");
            s = p.See("Label: 移动点火");
            Assert.Contains("swDisarmNoSense Switch: on", s);
            // Slider position 0.07 is saved and reads back as 4米.
            Assert.Contains("Label: 4米", s);
            p.Do("tap 设备已配对手机总数");
            p.See("== Sens3PairedTotalPage");
            // Clearing all pairing info first asks for confirmation and then asks the user to
            // unpair the phone, after which the state shows 未配对.
            p.Do("tap 清除所有配对信息");
            p.See("确定要清除吗");
            p.Do("answer 确定清除");
            p.See("去取消配对");
            p.Do("answer 去取消配对");
            p.See("如果您未清理");
            p.Do("answer 返回");
            p.See("Label: 未配对");
        }

        [Fact]
        public void SensLockSettings()
        {
            // a B1100 logs in with the fast login
            using var p = Chosen(Devices(Dev(XDevAppModelDef.B1100, 18)));
            p.Do("tap 设置", "tap Switch#1");
            // Once the switch is on, the page reports the location service mode 高精度.
            Assert.Contains("定位服务为 高精度", p.See("Slider#2"));
            p.Do("slide Slider#1 0.05", "tap 默认", "slide Slider#2 0.9", "tap back.png");
            p.See("是否保存?");
            p.Do("answer 保存");
            p.See("自动感应：已开启 5米");
            string stored = File.ReadAllText(p.Prefs);
            Assert.Contains("devSensLock-", stored);
            // The escaped quotes show that the sens-lock settings are stored as a JSON string
            // inside the prefs JSON, under a key starting with devSensLock-.
            Assert.Contains("\\\"RssiTh\\\":-90", stored);
            Assert.Contains("\\\"CheckStopTmoSec\\\":3", stored);
        }
    }
}
