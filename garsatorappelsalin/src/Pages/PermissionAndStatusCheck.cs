/*
 * Checks, before the BLE connector starts, that Bluetooth and location are switched on and, on
 * Android, that location permission is granted, showing a prompt for each failed condition. Every
 * check runs even after one fails, so the user may see several prompts in a row. The method
 * returns false if any check fails or any exception is thrown. PermissionCheckResult is a plain
 * success flag and description pair that the check itself does not use.
 */
using System.Threading.Tasks;

using garsator.app.elsalin.Service;
using garsator.app.elsalin.Util;

using Xamarin.Forms;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Pages
{
    public class PermissionAndStatusCheck
    {
        public static async Task<bool> CheckBeforeStartBleConnector()
        {
            // Starts true and is only ever cleared, so the result is the AND of all checks.
            bool satified = true;
            PermissionStatus permissionLoc;

            try
            {
                IPlatformService pfSvc = DependencyService.Get<IPlatformService>();

                if ("Android".Equals(Device.RuntimePlatform, System.StringComparison.OrdinalIgnoreCase))
                {
                    if (!pfSvc.IsBluetoothEnable())
                    {
                        // The confirm callback opens the Bluetooth settings, but nothing is
                        // checked again afterwards, so this call still returns false.
                        await UiUtil.WaitConfirmAsync("请打开蓝牙", "去设置", () =>
                        {
                            pfSvc.OpenBtSetting();
                        });
                        satified = false;
                    }

                    if (!pfSvc.IsGpsEnable())
                    {
                        await UiUtil.WaitConfirmAsync("请打开GPS,并将定位设置为 高精度", "去设置", () =>
                        {
                            pfSvc.OpenGpsSetting();
                        });
                        satified = false;
                    }

                    // Denied, unknown or restricted all count as failure here, not just denied.
                    permissionLoc = await PermissionUtils.CheckPermissions(new LocationPermission(), "蓝牙扫描需要授予App定位权限");
                    if (permissionLoc != PermissionStatus.Granted)
                    {
                        await UiUtil.WaitConfirmAsync("请确认已授予App定位权限", "确定", () =>
                        {
                        });
                        satified = false;
                    }
                }
                else if ("iOS".Equals(Device.RuntimePlatform, System.StringComparison.OrdinalIgnoreCase))
                {
                    if (!pfSvc.IsBluetoothEnable())
                    {
                        await UiUtil.AlertAsync("设置", "检测到蓝牙不可用，请前往设置页面打开蓝牙", "知道了");
                        satified = false;
                    }

                    if (!pfSvc.IsGpsEnable())
                    {
                        await UiUtil.AlertAsync("设置", "检测到GPS不可用，请前往设置页面打开定位", "知道了");
                        satified = false;
                    }
                }
            }
            catch(System.Exception)
            {
                satified = false;
                await UiUtil.WaitConfirmAsync("发生异常，请确保蓝牙、GPS已经打开；授予App定位权限；位置信息模式设置为 高精度", "确定", () =>
                {
                });
            }

            return satified;
        }
    }

    /// <summary>
    /// With the parameterless constructor, Success is false and ErrDesc is null.
    /// </summary>
    public class PermissionCheckResult
    {
        public bool Success { get; set; }
        public string ErrDesc { get; set; }

        public PermissionCheckResult()
        {
        }

        public PermissionCheckResult(bool success, string errDesc)
        {
            Success = success;
            ErrDesc = errDesc;
        }
    }
}
