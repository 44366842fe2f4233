// Stand-in for Plugin.Permissions' CameraPermission (the package is not served).
namespace Plugin.Permissions
{
    public class CameraPermission : BasePermission
    {
    }
}
