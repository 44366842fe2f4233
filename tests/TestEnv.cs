using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using elsalin.Server;
using Xunit;

// The app, Xamarin.Forms, the radio and the settings are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace elsalin.Tests
{
    /// <summary>
    /// One cloud service stand-in and one settings file for the whole run, set before the app
    /// reads its settings.
    /// </summary>
    public static class TestEnv
    {
        public static CloudServer Server { get; private set; }

        [ModuleInitializer]
        internal static void Init()
        {
            // a copy of this assembly in a phone's load context keeps the run's server and settings
            if (AssemblyLoadContext.GetLoadContext(typeof(TestEnv).Assembly) != AssemblyLoadContext.Default)
            {
                return;
            }
            Server = CloudServer.Start(0);
            Environment.SetEnvironmentVariable("ELSALIN_SVC", Server.BaseAddress);
            Environment.SetEnvironmentVariable("ELSALIN_PREFS", Path.Combine(Path.GetTempPath(), $"elsalin_test_{Guid.NewGuid()}.json"));
        }
    }
}
