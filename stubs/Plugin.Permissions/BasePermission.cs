// Stand-in for Plugin.Permissions' BasePermission (the package is not served). Headless, the
// phone's user has granted every permission the app asks for.
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> RequestPermissionAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }
    }
}
