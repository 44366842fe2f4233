// Stand-in for Xamarin.Forms.Platform.Android's Xamarin.Forms.Forms: Init sets up Xamarin.Forms on
// the (headless) phone: its UI thread, timers, named sizes, assemblies and system resources.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
#pragma warning disable 618
            Context = activity;
#pragma warning restore 618
            UiThread.Start();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.PlatformServices = new AndroidPlatformServices(activity.GetType().Assembly);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Dialogs.Subscribe();
            IsInitialized = true;
        }
    }
}
