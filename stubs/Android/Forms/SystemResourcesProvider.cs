// Stand-in for Xamarin.Forms.Platform.Android's system resources (the Device.Styles base); headless
// there are no platform styles.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
