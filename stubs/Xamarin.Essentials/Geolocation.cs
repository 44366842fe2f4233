// Stand-in for Xamarin.Essentials' Geolocation (its served netstandard build throws for every
// member, which are the phone's). Headless there is no GPS, so no location is known: the phone's
// answer is null then.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            Console.WriteLine("[location] no last known location");
            return Task.FromResult<Location>(null);
        }
    }
}
