// Stand-in for Plugin.Permissions' LocationAlwaysPermission (the package is not served).
namespace Plugin.Permissions
{
    public class LocationAlwaysPermission : BasePermission
    {
    }
}
