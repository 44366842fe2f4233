/*
 * Checks the app's version lookup in two ways: directly against DataContext, and through the Me
 * tab on the text screen. Serve writes a version JSON to a temporary file and points
 * ELSALIN_VERSION_FILE at it. Both classes clear that variable in Dispose, so no later test reads
 * a leftover file. VersionTests registers the platform application service so the installed
 * version can be read and compared with the served one.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Droid.Services;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.ViewModel.Common;
using elsalin.Tests.Jobs.Account;
using Xamarin.Forms;
using Xunit;

namespace elsalin.Tests.Jobs.Version
{
    // the App collection sets the log and platform DataContext needs; the server stand-in serves ELSALIN_VERSION_FILE
    [Collection("App")]
    public class VersionTests : IDisposable
    {
        /// <summary>
        /// Served as the browser upgrade path; the manual check expects the browser to open this
        /// URL.
        /// </summary>
        internal const string Url = "http://127.0.0.1/elsalin.apk";

        public VersionTests()
        {
            DependencyService.Register<IApplicationService, ApplicationService>();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ELSALIN_VERSION_FILE", null);
        }

        internal static void Serve(string version)
        {
            string file = Path.Combine(Path.GetTempPath(), $"elsalin_ver_{Guid.NewGuid()}.json");
            // forceUpdate 1 shows as 是 in the view model, while feature and upgradeMethodDesc come
            // back as the comment and method text.
            File.WriteAllText(file, $"{{\"version\":\"{version}\",\"forceUpdate\":1,\"feature\":\"f\",\"upgradeMethodDesc\":\"m\",\"browserUpgradePath\":\"{Url}\"}}");
            Environment.SetEnvironmentVariable("ELSALIN_VERSION_FILE", file);
        }

        // NavMainPage's start check: a newer file opens NewVersionPage's view model, an equal one nothing, a missing file fails
        [Fact]
        public void StartCheckOffersOnlyNewerVersion()
        {
            string appVer = DependencyService.Get<IApplicationService>().GetAppVersion();
            AppNewVersionInfo info = null;
            Serve("1.0.32");
            Assert.True(DataContext.Instance.AndroiGetNewVersionInfo(DataConfig.AndroidAppVerisonInfoUrl, ref info).IsSuccess());
            // The test expects the installed version to be below 1.0.32, so the comparison is
            // positive.
            Assert.True(AppNewVersionInfo.CompareVersion(info.Version, appVer) > 0);
            var vm = new NewVersionViewModel(info);
            Assert.Equal((appVer, "1.0.32", "是", "f", "m", Url),
                (vm.CurrVersion, vm.NewestVersion, vm.ForceUpgrade, vm.NewestVersionCommnet, vm.UpgradeMethodDesc, vm.BrowserUpgradePath));

            // Serving the installed version itself gives a comparison of 0, the case where nothing
            // is offered.
            Serve(appVer);
            Assert.True(DataContext.Instance.AndroiGetNewVersionInfo(DataConfig.AndroidAppVerisonInfoUrl, ref info).IsSuccess());
            Assert.Equal(0, AppNewVersionInfo.CompareVersion(info.Version, appVer));

            // A path that does not exist makes the lookup fail.
            Environment.SetEnvironmentVariable("ELSALIN_VERSION_FILE", "/nonexistent/version.json");
            Assert.False(DataContext.Instance.AndroiGetNewVersionInfo(DataConfig.AndroidAppVerisonInfoUrl, ref info).IsSuccess());
        }
    }

    // Me tab, 版本信息, 升级 on the text screen: a newer version opens the browser, an older one does not
    [Collection("Account")]
    public class VersionJobTests : IDisposable
    {
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ELSALIN_VERSION_FILE", null);
        }

        [Fact]
        public void ManualCheckOffersOnlyNewerVersion()
        {
            using var p = new Phone();
            p.AcceptPolicy();
            p.Do("tap 返回继续浏览", "tap 我", "tap 版本信息");
            p.See("== VersionPage");
            VersionTests.Serve("1.0.40");
            p.Do("tap 升级");
            // 1.0.40 is newer, so the browser opens at the served URL.
            p.See("[browser] " + VersionTests.Url);
            VersionTests.Serve("1.0.30");
            p.Do("tap 升级");
            string log = p.See("当前已经是最新版本");
            // 1.0.30 reports that this is already the latest version, and the log holds only one
            // browser line, the one from the first tap.
            Assert.Single(Regex.Matches(log, Regex.Escape("[browser]")));
        }
    }
}
