// Stand-in for Plugin.Permissions' LocationPermission (the package is not served).
namespace Plugin.Permissions
{
    public class LocationPermission : BasePermission
    {
    }
}
