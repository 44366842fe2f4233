using System;
using System.IO;
using System.Threading;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Droid;
using garsator.app.elsalin.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace elsalin.Tests.Start
{
    // The start owns Xamarin.Forms' process-wide state, so it runs alone.
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    [Collection("Start")]
    public class StartTests
    {
        static string ShowWhen(string top)
        {
            string s = Host.Show();
            for (int i = 0; i < 50 && !s.StartsWith(top); i++)
            {
                Thread.Sleep(100);
                s = Host.Show();
            }
            return s;
        }

        [Fact]
        public void FirstStartShowsPolicyThenLoginOverNavMainPageAndTapsReachHandlers()
        {
            if (null == Environment.GetEnvironmentVariable("ELSALIN_PREFS"))
            {
                Environment.SetEnvironmentVariable("ELSALIN_PREFS", Path.Combine(Path.GetTempPath(), $"elsalin_start_{Guid.NewGuid()}.json"));
            }
            Host.Start(typeof(MainActivity));
            try
            {
                Assert.IsType<NavMainPage>(Application.Current.MainPage);
                Assert.StartsWith("== PrivatePolicyPage (modal 2)", ShowWhen("== PrivatePolicyPage"));

                Assert.Null(Host.Command("tap 我已阅读并接受该协议"));
                Assert.StartsWith("== LoginPage (modal 1)", ShowWhen("== LoginPage"));
                Assert.NotEqual(0L, DataContext.Instance.SystemConfigManage.GetFirstAcceptPrivatePolicy());

                Assert.Null(Host.Command("tap 返回继续浏览"));
                Assert.Contains("controlView ControlView", ShowWhen("== NavMainPage"));

                Assert.Null(Host.Command("tap 设备"));
                string s = Host.Show();
                Assert.Contains("devMngView DevMngView", s);
                Assert.DoesNotContain("controlView", s);
            }
            finally
            {
                Host.Stop();
            }
        }
    }
}
