// Stand-in for Plugin.Permissions' PhotosPermission (the package is not served).
namespace Plugin.Permissions
{
    public class PhotosPermission : BasePermission
    {
    }
}
