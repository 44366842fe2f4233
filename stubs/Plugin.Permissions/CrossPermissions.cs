// Stand-in for Plugin.Permissions' CrossPermissions.Current (the package is not served).
using System;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            return new T().CheckPermissionStatusAsync();
        }

        // The phone would open the app's settings screen.
        public bool OpenAppSettings()
        {
            Console.WriteLine("[settings] app settings");
            return true;
        }
    }
}
