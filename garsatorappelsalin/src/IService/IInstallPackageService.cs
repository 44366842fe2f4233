/*
 * Installs an app package from the given file path; the platform code does the work.
 */
namespace garsator.app.elsalin.IService
{
    public interface IInstallPackageService
    {
        void InstallPackage(string filePathName);
    }
}
