// Stand-in for Xamarin.Essentials' Browser (its served netstandard build throws for every member,
// which are the phone's): the page the browser would open is a line on the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            return OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine($"[browser] {uri}");
            return Task.CompletedTask;
        }
    }
}
