// Stand-in for Xamarin.CommunityToolkit's XCT (the package is not served), called by the app's
// XCTInitCaller. The toolkit's Init makes sure its assembly is loaded for the XAML that names it;
// here the app's reference to this assembly already does that, so there is nothing else to set up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
