using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Threading;
using Xunit;

namespace elsalin.Tests.Jobs.Account
{
    // A phone sets the process's settings (preferences file, console), so these jobs run alone.
    [CollectionDefinition("Account", DisableParallelization = true)]
    public class AccountCollection
    {
    }

    /// <summary>
    /// The app as the launcher starts it (MainActivity) in a load context of its own, on a preferences
    /// file of its own, against the run's server stand-in; driven by the text screen's commands.
    /// </summary>
    public class Phone : AssemblyLoadContext, IDisposable
    {
        static readonly Random Rnd = new Random();
        static readonly string[] Settings = { "ELSALIN_SVC", "ELSALIN_PREFS", "ELSALIN_BLE_DEVICES" };
        public readonly string Prefs;
        readonly string[] old = new string[Settings.Length];
        readonly StringWriter log = new StringWriter();
        readonly TextWriter printed, console = Console.Out;
        readonly Type host, screen, ui;
        int seen;

        public static string NewNo() => "139" + Rnd.Next(10000000, 99999999);

        public Phone(string prefs = null, string devices = null, [CallerFilePath] string src = "")
        {
            Prefs = prefs ?? Path.Combine(Path.GetTempPath(), $"elsalin_acc_{Guid.NewGuid()}.json");
            string[] values = { TestEnv.Server.BaseAddress, Prefs, devices ?? Path.Combine(Path.GetDirectoryName(src), "../../../stubs/Plugin.BLE/devices.example.json") };
            for (int i = 0; i < Settings.Length; i++)
            {
                old[i] = Environment.GetEnvironmentVariable(Settings[i]);
                Environment.SetEnvironmentVariable(Settings[i], values[i]);
            }
            Console.SetOut(printed = TextWriter.Synchronized(log));
            Assembly android = LoadFromAssemblyName(new AssemblyName("Mono.Android"));
            host = android.GetType("Xamarin.Forms.Platform.Android.Host");
            screen = android.GetType("Xamarin.Forms.Platform.Android.Screen");
            ui = android.GetType("Xamarin.Forms.Platform.Android.UiThread");
            Call("Start", LoadFromAssemblyName(new AssemblyName("garsatorappelsalinDroid")).GetType("garsator.app.elsalin.Droid.MainActivity"));
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }

        string Call(string method, params object[] args) => host.GetMethod(method).Invoke(null, args) as string;

        /// <summary>The screen as it is now (Show waits for the app to be quiet first).</summary>
        string Render()
        {
            string text = null;
            ui.GetMethod("Send").Invoke(null, new object[] { (Action)(() => text = (string)screen.GetMethod("Render").Invoke(null, null)) });
            return text;
        }

        /// <summary>Runs the commands; the screen must take each (an answer waits at most 5 s for its dialog).</summary>
        public void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                string msg;
                for (int i = 0; (msg = Call("Command", c)) != null && c.StartsWith("answer ") && i < 50; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.True(msg == null, c + ": " + msg);
            }
        }

        /// <summary>Waits (at most 15 s) until a new printed line (toast, loading) or the screen shows the text; gives what showed it.</summary>
        public string See(string text)
        {
            for (int i = 0; ; i++)
            {
                string lines;
                lock (printed)
                {
                    lines = log.ToString();
                }
                int at = lines.IndexOf(text, seen, StringComparison.Ordinal);
                if (at >= 0)
                {
                    seen = at + text.Length;
                    return lines;
                }
                string now = i < 150 ? Render() : Call("Show");
                if (now.Contains(text))
                {
                    return now;
                }
                Assert.True(i < 150, $"'{text}' not seen on:\n{now}");
                Thread.Sleep(100);
            }
        }

        public void AcceptPolicy()
        {
            See("== PrivatePolicyPage");
            Do("tap 我已阅读并接受该协议");
            See("== LoginPage");
        }

        /// <summary>Taps the SMS code button: "获取验证码", or "等待n秒" within a minute of the last code.</summary>
        public void GetCode()
        {
            string s = See("Button: ");
            for (int i = 0; !s.Contains("Button: 获取验证码") && !s.Contains("Button: 等待"); i++)
            {
                Assert.True(i < 50);
                Thread.Sleep(100);
                s = See("Button: ");
            }
            Do(s.Contains("Button: 等待") ? "tap 秒" : "tap 获取验证码");
        }

        /// <summary>From LoginPage: registers the number with its SMS code on NoRegistPage.</summary>
        public void Register(string no, string pwd)
        {
            Do("tap 注册账号");
            See("== NoRegistPage");
            Do($"type 请输入您的手机号码 {no}", $"type 请输入密码 {pwd}", $"type 再输一次密码 {pwd}", "tap CheckBox#1");
            GetCode();
            See("验证码已发送");
            Do($"type 输入验证码 {TestEnv.Server.LastSmsCode("86 " + no)}", "tap 注册");
            See("注册成功，去登录");
            See("== LoginPage");
        }

        /// <summary>On LoginPage: number, password, the policy ticked, 登录.</summary>
        public void Login(string no, string pwd)
        {
            bool ticked = See("== LoginPage").Contains("CheckBox#2: [x]");
            Do($"type 请输入手机号码 {no}", $"type 请输入密码 {pwd}", ticked ? "show" : "tap CheckBox#2", "tap 登录");
        }

        public void Dispose()
        {
            Call("Stop");
            Console.SetOut(console);
            for (int i = 0; i < Settings.Length; i++)
            {
                Environment.SetEnvironmentVariable(Settings[i], old[i]);
            }
        }
    }
}
