// Stand-in for Xamarin.Essentials' AppInfo (its served netstandard build throws for every member,
// which are the phone's). Headless, the running program is the app package.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName
        {
            get { return Assembly.GetEntryAssembly()?.GetName().Name ?? string.Empty; }
        }
    }
}
