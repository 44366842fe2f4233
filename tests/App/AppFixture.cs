using System;
using System.IO;
using System.Reflection;
using elsalin.Server;
using ns.lib.common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace elsalin.Tests.App
{
    // answers every call with the default: a silent log and a bare platform for DependencyService
    public class Nop : DispatchProxy
    {
        protected override object Invoke(MethodInfo m, object[] args)
        {
            return m.Name == "GetAssemblies" ? AppDomain.CurrentDomain.GetAssemblies() : null;
        }
    }

    // DataContext is one per process: the settings and services it reads are set before its first use
    public class AppFixture : IDisposable
    {
        public static readonly IMyLog Log = DispatchProxy.Create<IMyLog, Nop>();
        // the run's one server, which TestEnv names in the settings before any app code runs
        public readonly CloudServer Svr = TestEnv.Server;

        public AppFixture()
        {
            try
            {
                _ = Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Nop>();
            }
            DependencyService.RegisterSingleton(Log);
        }

        public void Dispose()
        {
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
