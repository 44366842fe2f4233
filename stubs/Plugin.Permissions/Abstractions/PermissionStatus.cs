// Stand-in for Plugin.Permissions' PermissionStatus (the package is not served).
namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }
}
