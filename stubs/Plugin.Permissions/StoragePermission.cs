// Stand-in for Plugin.Permissions' StoragePermission (the package is not served).
namespace Plugin.Permissions
{
    public class StoragePermission : BasePermission
    {
    }
}
