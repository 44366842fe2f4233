// Stand-in for Xamarin.Essentials' Clipboard (its served netstandard build throws for every
// member, which are the phone's): the copied text is a line on the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Console.WriteLine($"[clipboard] {text}");
            return Task.CompletedTask;
        }
    }
}
