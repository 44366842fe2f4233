// Stand-in for Xamarin.Essentials' Vibration (its served netstandard build throws for every
// member, which are the phone's): the buzz is a line on the console.
using System;

namespace Xamarin.Essentials
{
    public static class Vibration
    {
        public static void Vibrate(TimeSpan duration)
        {
            Console.WriteLine($"[vibrate] {(int)duration.TotalMilliseconds} ms");
        }
    }
}
