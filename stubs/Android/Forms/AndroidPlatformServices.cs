// Stand-in for Xamarin.Forms.Platform.Android's platform services (Device.PlatformServices), headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Loader;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class AndroidPlatformServices : IPlatformServices
    {
        static readonly List<Timer> timers = new List<Timer>();

        protected Assembly appAssembly;

        public AndroidPlatformServices(Assembly appAssembly)
        {
            this.appAssembly = appAssembly;
        }

        public bool IsInvokeRequired => !UiThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, while Xamarin.Forms reads the theme from the device configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        /// <summary>The app's assemblies: the activity's and everything it references, loaded.</summary>
        public Assembly[] GetAssemblies()
        {
            var seen = new HashSet<string>();
            var todo = new Stack<Assembly>(new[] { appAssembly });
            while (todo.Count > 0)
            {
                foreach (AssemblyName n in todo.Pop().GetReferencedAssemblies())
                {
                    if (seen.Add(n.Name) && !n.Name.StartsWith("System") && !n.Name.StartsWith("Microsoft"))
                    {
                        try
                        {
                            todo.Push(Assembly.Load(n));
                        }
                        catch (FileNotFoundException)
                        {
                        }
                    }
                }
            }
            var context = AssemblyLoadContext.GetLoadContext(appAssembly);
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => AssemblyLoadContext.GetLoadContext(a) == context).ToArray();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => UiThread.Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (timers) timers.Remove(timer);
                    timer.Dispose();
                }
            }));
            lock (timers) timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Stops every timer (end of a headless run).</summary>
        public static void StopTimers()
        {
            lock (timers)
            {
                timers.ForEach(t => t.Dispose());
                timers.Clear();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        /// <summary>
        /// Always Color.Default here, while Xamarin.Forms looks the name up among Android's system
        /// colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Every native view measures zero here, while Xamarin.Forms measures the platform
            // view.
            return new SizeRequest(Size.Zero);
        }

        public Ticker CreateTicker() => new HeadlessTicker();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return new HttpClient().GetStreamAsync(uri, cancellationToken);
        }

        /// <summary>
        /// Throws here, where Xamarin.Forms gives an isolated-storage store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Prints the address instead of opening it in another app as Xamarin.Forms does.
        /// </summary>
        public void OpenUriAction(Uri uri) => Screen.Print("[open] " + uri);

        public void QuitApplication() => Host.Quit();

        class HeadlessTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                // A 16 ms thread timer drives animation here instead of the display's frame
                // callbacks.
                timer = new Timer(_ => UiThread.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
