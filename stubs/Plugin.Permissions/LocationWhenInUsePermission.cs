// Stand-in for Plugin.Permissions' LocationWhenInUsePermission (the package is not served).
namespace Plugin.Permissions
{
    public class LocationWhenInUsePermission : BasePermission
    {
    }
}
