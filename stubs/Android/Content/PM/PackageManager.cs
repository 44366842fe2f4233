// Stand-in for Mono.Android's Android.Content.PM.PackageManager: gives the package installer.
namespace Android.Content.PM
{
    public class PackageManager
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public PackageInstaller PackageInstaller { get; } = new PackageInstaller();
    }
}
