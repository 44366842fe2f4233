// Stand-in for Xamarin.Essentials' BrowserLaunchMode (its served netstandard build throws for
// every member, which are the phone's).
namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }
}
