/*
 * Starts the Android app in-process through a host type and drives it like a user: Show returns a
 * text dump of the page stack, and Command runs an action such as a tap and returns null on
 * success. The app and its dependencies load into a context of their own, with a fresh preferences
 * file named through an environment variable that is restored afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using Xunit;

namespace elsalin.Tests.Start
{
    // The start owns process-wide state (Xamarin.Forms, DataContext), so it runs alone, in a load
    // context of its own and on a preferences file of its own: a first start.
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    [Collection("Start")]
    public class StartTests
    {
        class Phone : AssemblyLoadContext
        {
            /// <summary>
            /// Any assembly found in the test directory gets its own copy in this context;
            /// returning null leaves the rest to the default context.
            /// </summary>
            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        static Type host;

        /// <summary>
        /// host must be set by the test before any call; the methods are static, hence the null
        /// target.
        /// </summary>
        static string Call(string method, params object[] args) => host.GetMethod(method).Invoke(null, args) as string;

        static string ShowWhen(string top)
        {
            string s = Call("Show");
            // Polls every 100 ms for up to about five seconds, then returns the last dump even on
            // a miss, so the assertion shows what was on screen.
            for (int i = 0; i < 50 && !s.StartsWith(top); i++)
            {
                Thread.Sleep(100);
                s = Call("Show");
            }
            return s;
        }

        [Fact]
        public void FirstStartShowsPolicyThenLoginOverNavMainPageAndTapsReachHandlers()
        {
            var phone = new Phone();
            host = phone.LoadFromAssemblyName(new AssemblyName("Mono.Android")).GetType("Xamarin.Forms.Platform.Android.Host");
            Type main = phone.LoadFromAssemblyName(new AssemblyName("garsatorappelsalinDroid")).GetType("garsator.app.elsalin.Droid.MainActivity");
            string prefs = Path.Combine(Path.GetTempPath(), $"elsalin_start_{Guid.NewGuid()}.json");
            string oldPrefs = Environment.GetEnvironmentVariable("ELSALIN_PREFS");
            Environment.SetEnvironmentVariable("ELSALIN_PREFS", prefs);
            try
            {
                host.GetMethod("Start").Invoke(null, new object[] { main });
                Assert.StartsWith("== PrivatePolicyPage (modal 2)", ShowWhen("== PrivatePolicyPage"));

                // Accepting the policy swaps it for the login page and writes an acceptance count
                // of 1 to the preferences file.
                Assert.Null(Call("Command", "tap 我已阅读并接受该协议"));
                Assert.StartsWith("== LoginPage (modal 1)", ShowWhen("== LoginPage"));
                Assert.Contains("FirstAcceptPrivatePolicyTms\\\":1", File.ReadAllText(prefs));

                Assert.Null(Call("Command", "tap 返回继续浏览"));
                Assert.Contains("controlView ControlView", ShowWhen("== NavMainPage"));

                // The device tab replaces the control view with the device view.
                Assert.Null(Call("Command", "tap 设备"));
                string s = Call("Show");
                Assert.Contains("devMngView DevMngView", s);
                Assert.DoesNotContain("controlView", s);
            }
            finally
            {
                Call("Stop");
                Environment.SetEnvironmentVariable("ELSALIN_PREFS", oldPrefs);
            }
        }
    }
}
