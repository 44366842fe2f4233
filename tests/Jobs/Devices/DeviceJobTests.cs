/*
 * Drives the app's device jobs end to end on the text screen: binding over simulated BLE, stopping
 * a search, syncing from the cloud, choosing a device to control, renaming, deleting, setting a
 * picture and sharing through QR codes. Each test builds a Phone through LoggedIn, sometimes with
 * a temporary devices file from Devices, then sends commands with Do and waits on screen text with
 * See. Bind, Select and Property are steps the tests chain in order: a device must be bound before
 * its list row can be selected, and the selected row's bar leads to the property page. PickPicture
 * and ShowToScanner feed input to the app through environment variables, which are cleared in
 * finally blocks so later tests find no leftover input.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using elsalin.Tests.Jobs.Account;
using Newtonsoft.Json.Linq;
using ns.garsator.global.def;
using Xunit;
using ZXing;
using ZXing.Common;

namespace elsalin.Tests.Jobs.Devices
{
    // The device jobs from the start, on the text screen, as a user does them.
    [Collection("Account")]
    public class DeviceJobTests
    {
        // a devices file: one unbound device of each model, the first the strongest
        static string Devices(params int[] models)
        {
            // The key table is copied from the first entry of the example devices file, so every
            // generated device carries the same table as the stub's example.
            string kt = (string)JArray.Parse(File.ReadAllText(Example()))[0]["keyTable"];
            // Each model becomes one device with an empty gid, and rssi drops by 10 per position:
            // for Devices(B1100, B2110) the first gets -50 and the second -60, which makes the
            // first the strongest. With no models the array is empty, so the file lists no devices
            // at all.
            var devs = new JArray(models.Select((m, i) => new JObject { ["gid"] = "", ["model"] = m, ["swVer"] = 20, ["rssi"] = -50 - 10 * i, ["keyTable"] = kt }));
            // A fresh GUID in the name gives each call its own file.
            string path = Path.Combine(Path.GetTempPath(), $"elsalin_dev_{Guid.NewGuid()}.json");
            File.WriteAllText(path, devs.ToString());
            return path;
        }

        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time, so the example file is
        /// found relative to the test sources and not the working directory.
        /// </summary>
        static string Example([CallerFilePath] string src = "") => Path.Combine(Path.GetDirectoryName(src), "../../../stubs/Plugin.BLE/devices.example.json");

        // a phone with these devices in range, logged in as the number (registered first when new)
        static Phone LoggedIn(string no, string devices = null, bool register = true)
        {
            var p = new Phone(devices: devices);
            p.AcceptPolicy();
            // Pass register false for a number an earlier phone already registered, as the second
            // login in SyncFromCloud does.
            if (register)
            {
                p.Register(no, "pw1234");
            }
            p.Login(no, "pw1234");
            // Waiting for the sync success text keeps callers from acting before the login's data
            // sync has finished.
            p.See("同步数据成功");
            return p;
        }

        static void Bind(Phone p)
        {
            p.Do("tap 绑定添加设备", "tap 开始绑定");
            p.See("绑定设备成功");
            p.See("绑定结果:成功");
            // Going back to the device list lets Bind be called again for a second device, as
            // ChooseDeviceToControl and RenameAndDelete do.
            p.Do("tap back.png");
            p.See("lvDevList");
        }

        // selects list row i and opens the device bar
        static void Select(Phone p, int i)
        {
            p.See("lvDevList");
            p.Do($"item lvDevList {i}");
            // The bar shows set_control.png only when it is open; when that text is missing, the
            // collapse arrow is tapped, so callers find the bar open either way.
            if (!p.See("lvDevList").Contains("set_control.png"))
            {
                p.Do("tap left_arrow_collapse.png");
            }
        }

        static void Property(Phone p, int i)
        {
            Select(p, i);
            // The config image on the open bar leads to the property page, whose header is awaited
            // next.
            p.Do("tap config.png");
            p.See("== SaBwPropertyPage");
        }

        /// <summary>
        /// Returns the text after "Label: " on the row printed as [i], up to the end of that line,
        /// or an empty string when no such row is on the screen; for a line "[1] Label: B2110-x"
        /// and i = 1 it gives "B2110-x".
        /// </summary>
        static string Row(string screen, int i) => Regex.Match(screen, $@"\[{i}\] Label: (.*)").Groups[1].Value;

        [Fact]
        public void BindOverBle()
        {
            // The first phone uses the default devices in range and binds one, which shows as the
            // list's single B1100 row.
            using (var p = LoggedIn(Phone.NewNo()))
            {
                p.Do("tap 设备");
                Bind(p);
                Assert.Contains("lvDevList ListView: 1 items", p.See("[0] Label: B1100-"));
            }
            // A devices file with one device of model 99: binding fails, and the screen reports
            // that this app version does not support the device type.
            using (var p = LoggedIn(Phone.NewNo(), Devices(99)))
            {
                p.Do("tap 设备", "tap 绑定添加设备", "tap 开始绑定");
                p.See("绑定结果:失败(错误码: -44156)");
                p.See("当前App版本不支持该设备类型");
            }
        }

        [Fact]
        public void StopEndsTheSearch()
        {
            // With an empty devices file nothing is found, so the search is still running when
            // Stop is tapped.
            using var p = LoggedIn(Phone.NewNo(), Devices());
            p.Do("tap 设备", "tap 绑定添加设备", "tap 开始绑定");
            p.See("正在搜索设备...");
            p.Do("tap 停止");
            // After the stop, the result shows a failure and the start button is back, so a new
            // search can be started.
            Assert.Contains("Button: 开始绑定", p.See("绑定结果:失败(错误码: -44161)"));
        }

        // the list shows what the server holds: a name changed on another phone comes with the sync
        [Fact]
        public void SyncFromCloud()
        {
            string no = Phone.NewNo(), prefs;
            using (var p = LoggedIn(no))
            {
                // Prefs is kept so that a third phone can start from this phone's saved state
                // without logging in again.
                prefs = p.Prefs;
                p.Do("tap 设备");
                Bind(p);
            }
            // A second phone logs in as the same number and renames the device.
            using (var p = LoggedIn(no, register: false))
            {
                p.Do("tap 设备");
                Property(p, 0);
                p.Do("tap 名称");
                p.See("-- prompt");
                p.Do("answer 别的名字");
                p.See("Label: 别的名字");
            }
            using (var p = new Phone(prefs))
            {
                p.Do("tap 设备");
                // The third phone's saved list still has the old name until it syncs.
                Assert.DoesNotContain("别的名字", p.See("[0] Label: B1100-"));
                p.Do("tap sync_from_cloud.png");
                p.See("同步数据成功");
                p.See("[0] Label: 别的名字");
                // A second sync straight after the first is refused with a message asking the user
                // not to sync so often.
                p.Do("tap sync_from_cloud.png");
                p.See("请勿频繁数据，稍后再试");
            }
        }

        // the chosen device is controlled and connected, and still chosen after a restart
        [Fact]
        public void ChooseDeviceToControl()
        {
            string prefs, chosen;
            using (var p = LoggedIn(Phone.NewNo(), Devices(XDevAppModelDef.B1100, XDevAppModelDef.B2110)))
            {
                prefs = p.Prefs;
                p.Do("tap 设备");
                Bind(p);
                // Two devices of different models are bound, so the two rows carry different
                // names, which the assert on Row checks.
                Bind(p);
                string s = p.See("[1] Label: ");
                chosen = Row(s, 1);
                Assert.NotEqual(Row(s, 0), chosen);
                Select(p, 1);
                p.Do("tap set_control.png", "tap 控制");
                p.See("Label: " + chosen);
                p.See("Label: 运行中");
            }
            // A phone started from the saved prefs shows the chosen device's name at once, so the
            // choice survives a restart.
            using (var p = new Phone(prefs))
            {
                p.See("Label: " + chosen);
            }
        }

        // a rename and a delete reach the server: the sync brings back the one renamed device only;
        // the deleted device's picture goes with it
        [Fact]
        public void RenameAndDelete()
        {
            using var p = LoggedIn(Phone.NewNo(), Devices(XDevAppModelDef.B1100, XDevAppModelDef.B2110));
            p.Do("tap 设备");
            Bind(p);
            Bind(p);
            Property(p, 0);
            p.Do("tap 名称");
            p.See("-- prompt");
            p.Do("answer 我的车");
            p.See("Label: 我的车");
            p.Do("tap back.png");
            Property(p, 1);
            PickPicture(p);
            // Setting the picture writes an avator_ entry into the prefs file, and the delete
            // below must remove it.
            Assert.Contains("\"avator_", File.ReadAllText(p.Prefs));
            // This deletes the device whose property page is open, the one at row 1.
            p.Do("tap 删除设备");
            p.See("确定删除吗");
            p.Do("answer 确定");
            p.See("删除成功");
            p.See("lvDevList ListView: 1 items");
            Assert.DoesNotContain("\"avator_", File.ReadAllText(p.Prefs));
            // After the delete, the sync brings back only the renamed device, so the delete also
            // reached the server.
            p.Do("tap sync_from_cloud.png");
            p.See("同步数据成功");
            Assert.Contains("lvDevList ListView: 1 items", p.See("[0] Label: 我的车"));
        }

        // on the property page: the gallery's photo, cropped and compressed, shows on the page at once
        static void PickPicture(Phone p)
        {
            string photo = Path.Combine(Path.GetTempPath(), $"elsalin_photo_{Guid.NewGuid()}.png");
            // These bytes are written out as the .png file that ELSALIN_PHOTO hands to the app as
            // the gallery's pick.
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            Environment.SetEnvironmentVariable("ELSALIN_PHOTO", photo);
            try
            {
                // Before the pick, the page shows the default icon. After the pick, the image
                // button holds a stream image, so the change shows without the page being
                // reopened.
                Assert.Contains("imgAvator ImageButton: app_icon_142.png", p.See("imgAvator"));
                p.Do("tap 头像");
                p.See("[从相册选择]");
                p.Do("answer 从相册选择");
                p.See("imgAvator ImageButton: (StreamImageSource)");
            }
            finally
            {
                // Clearing the variable in finally stops a failed assertion from leaving the photo
                // set for later tests.
                Environment.SetEnvironmentVariable("ELSALIN_PHOTO", null);
            }
        }

        [Fact]
        public void DevicePicture()
        {
            using var p = LoggedIn(Phone.NewNo());
            p.Do("tap 设备");
            Bind(p);
            Property(p, 0);
            PickPicture(p);
        }

        // the camera sees a picture of this text as a QR code
        static void ShowToScanner(string text)
        {
            // ZXing encodes the text as a 200 by 200 QR bit matrix.
            var m = new BarcodeWriterGeneric { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 200, Height = 200 } }.Encode(text);
            var pgm = new MemoryStream();
            // A binary PGM header (P5) with width, height and a maximum grey of 255, followed by
            // one byte per pixel, row by row.
            pgm.Write(Encoding.ASCII.GetBytes($"P5\n{m.Width} {m.Height}\n255\n"));
            for (int y = 0; y < m.Height; y++)
            {
                for (int x = 0; x < m.Width; x++)
                {
                    // A set module becomes black (0) and an unset one white (255).
                    pgm.WriteByte(m[x, y] ? (byte)0 : (byte)255);
                }
            }
            string path = Path.Combine(Path.GetTempPath(), $"elsalin_scan_{Guid.NewGuid()}.pgm");
            File.WriteAllBytes(path, pgm.ToArray());
            // The app's scanner takes this file as its camera picture. ShareCodes clears the
            // variable when it is done.
            Environment.SetEnvironmentVariable("ELSALIN_SCAN_IMAGE", path);
        }

        // add, list, view and delete share codes; another user scans one and gets the device as shared
        [Fact]
        public void ShareCodes()
        {
            string code;
            using (var p = LoggedIn(Phone.NewNo()))
            {
                p.Do("tap 设备");
                Bind(p);
                Property(p, 0);
                p.Do("tap 共享管理");
                // Two share codes are added in turn, and each round starts from the share
                // management page.
                foreach (string name in new[] { "朋友", "临时" })
                {
                    p.See("== DevShareMngPage");
                    p.Do("tap 添加共享码");
                    p.See("== DevShareAddPage");
                    p.Do("type Entry#1 " + name, "tap 添加");
                    p.See("添加共享成功");
                }
                p.See("lvDsList ListView: 2 items");
                p.Do("item lvDsList 0");
                // The first share's QR text, which starts with +devShare:1;, is captured up to the
                // first whitespace and kept for the second user to scan.
                code = Regex.Match(p.See("ZXingBarcodeImageView: +devShare:1;"), @"ZXingBarcodeImageView: (\S+)").Groups[1].Value;
                // The second share is then deleted, which leaves one share in the list.
                p.Do("tap back.png", "item lvDsList 1");
                p.See("== DevShareViewPage");
                p.Do("tap 删除");
                p.See("确定删除该共享吗");
                p.Do("answer 确定");
                p.See("删除成功");
                p.See("lvDsList ListView: 1 items");
            }
            try
            {
                using var p = LoggedIn(Phone.NewNo());
                p.Do("tap 设备");
                // A QR code that is not a share code is rejected first. The saved share code then
                // gives the new user the device, labelled as shared.
                ShowToScanner("+xdev.1;not a share");
                p.Do("tap 扫一扫");
                p.See("无效二维码");
                ShowToScanner(code);
                p.Do("tap 扫一扫");
                p.See("获取共享成功");
                p.See("[0] Label: (共享)");
            }
            finally
            {
                Environment.SetEnvironmentVariable("ELSALIN_SCAN_IMAGE", null);
            }
        }
    }
}
