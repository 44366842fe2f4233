// Stand-in for Xam.Plugin.Media's StoreCameraMediaOptions (the package is not served); the app
// uses the defaults only.
namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
    }
}
