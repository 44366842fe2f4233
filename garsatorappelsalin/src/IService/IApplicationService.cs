/*
 * Platform hooks to exit the app, read its package name and version, and test a device model
 * number.
 */
namespace garsator.app.elsalin.IService
{
    /// <summary>
    /// 应用程序服务接口
    /// </summary>
    public interface IApplicationService
    {
        void ExitApp();
        string GetAppPackName();
        string GetAppVersion();

        bool IsSupportDevice(ushort devModel);
    }
}
