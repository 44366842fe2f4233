/*
 * Wraps permission checks and location access for Xamarin.Forms. CheckPermissions requests a
 * permission when needed, with rules that differ by platform. If the permission is still not
 * granted, it shows an alert offering to open the app's settings. GetLocationAsync reports only
 * whether reading the last known location threw.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using garsator.app.elsalin.Lang;
using ns.tellania.cmn.error;

namespace garsator.app.elsalin.Util
{
    public class PermissionUtils
    {
        public static async Task<PermissionStatus> CheckPermissions(BasePermission permission, string permissionDesc)
        {
            var status = await permission.CheckPermissionStatusAsync();
            // On iOS the permission is requested only while the status is Unknown, and the prompt
            // appears on Denied or Unknown; a Restricted status falls through without a dialog.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (status == PermissionStatus.Unknown)
                {
                    status = await permission.RequestPermissionAsync();
                }
                if (status == PermissionStatus.Denied || status == PermissionStatus.Unknown)
                {
                    var title = XResource.RightsApplication;
                    var msg = permissionDesc + ".";
                    var btnLeft = XResource.Settings;
                    var btnRight = XResource.Cancel;
                    // With no current Application or MainPage, the dialog is skipped and the
                    // status is returned unchanged.
                    var dialTask = Application.Current?.MainPage?.DisplayAlert(title, msg, btnLeft, btnRight);
                    if(null==dialTask)
                    {
                        return status;
                    }
                    var gotoSettings = await dialTask;
                    // The left button maps to true, so tapping Settings opens the app settings
                    // page. The returned status is still the one read earlier; it is not checked
                    // again afterwards.
                    if (gotoSettings)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                }

                return status;
            }
            else if (Device.RuntimePlatform == Device.Android && status != PermissionStatus.Granted)
            {
                status = await permission.RequestPermissionAsync();
                if (status != PermissionStatus.Granted)
                {
                    var title = XResource.RightsApplication;
                    var msg = permissionDesc + ".";
                    var btnLeft = XResource.Settings;
                    var btnRight = XResource.Cancel;
                    var dialTask = Application.Current?.MainPage?.DisplayAlert(title, msg, btnLeft, btnRight);
                    if (null == dialTask)
                    {
                        return status;
                    }
                    var gotoSettings = await dialTask;
                    if (gotoSettings)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return status;
                }
            }

            return status;
        }
        public static async Task<Error> GetLocationAsync()
        {
            Error err = new Error();
            try
            {
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
            }
            catch (Exception)
            {
                // Any exception becomes error number -999; the location value itself is not passed
                // back.
                err.No = -999;
            }
            return err;
        }
    }
}
