// Stand-in for Mono.Android's Android.Content.PM.PackageInstallMode.
namespace Android.Content.PM
{
    public enum PackageInstallMode
    {
        FullInstall = 1,
        InheritExisting = 2,
    }
}
