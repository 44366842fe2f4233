/*
 * Answers the shared code's platform questions on Android using the context passed to the
 * constructor. It reads GPS, Bluetooth and battery-optimization state from system services and
 * opens the matching settings screens through intents. For device and resource queries it returns
 * Build properties and fixed values.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Locations;
using Android.Bluetooth;
using Xamarin.Forms;



[assembly: Dependency(typeof(garsator.app.elsalin.Droid.Services.PlatformService))]

namespace garsator.app.elsalin.Droid.Services
{
    public class PlatformService : IService.IPlatformService
    {

        protected Android.Content.Context mContext;

        public PlatformService(Android.Content.Context mContext)
        {
            this.mContext = mContext;
        }
        public bool IsGpsEnable()
        {
            LocationManager locationManager = this.mContext.GetSystemService(Context.LocationService) as LocationManager;
            // Checks the GPS provider only; network-based location being on does not count.
            return locationManager.IsProviderEnabled(LocationManager.GpsProvider);
        }

        public void OpenGpsSetting()
        {
            Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            // NewTask is required when starting an activity from a context that is not an
            // activity. ClearTop reuses an existing settings screen in that task.
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            mContext.StartActivity(intent);
        }

        public bool IsBluetoothEnable()
        {
            BluetoothManager localBtMgr = this.mContext.GetSystemService(Android.Content.Context.BluetoothService) as BluetoothManager;
            return localBtMgr.Adapter.IsEnabled;
        }

        public void OpenBtSetting()
        {
            Intent intent = new Intent(Android.Provider.Settings.ActionBluetoothSettings);
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            mContext.StartActivity(intent);
        }

        public bool IsIgnoringBatteryOptimizations()
        {
            bool isIgnoring = false;
            PowerManager powerManager = this.mContext.GetSystemService(Android.Content.Context.PowerService) as PowerManager;
            // A missing PowerManager yields false, so callers treat the app as not exempt.
            if (powerManager != null)
            {
                isIgnoring = powerManager.IsIgnoringBatteryOptimizations(Xamarin.Essentials.AppInfo.PackageName);
            }
            return isIgnoring;
        }

        public void RequestIgnoreBatteryOptimizations()
        {
            // You should reach this method only when the app DOES NOT have the battery optimization exception
            // and after it has been explained to the user
            try
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                // The package: URI limits the system prompt to this app.
                intent.SetData(Android.Net.Uri.Parse("package:" + Xamarin.Essentials.AppInfo.PackageName));
                // Any failure to start the prompt is swallowed, so the caller gets no sign that it
                // was not shown.
                mContext.StartActivity(intent);
            }
            catch (System.Exception)
            {
            }
        }

        public bool IsBleScanWithServiceId()
        {
            // Android's BLE scanner can filter on an advertised service uuid.
            return true;
        }

        public string GetLocalFileResourceBaseUrl()
        {
            // Root of the APK assets folder, for loading bundled files by URL.
            return "file:///android_asset/";
        }

        public string GetDeviceManufacturer()
        {
            return Android.OS.Build.Manufacturer;
        }

        public string GetDeviceProduct()
        {
            return Android.OS.Build.Product;
        }

        public string GetDeviceBrand()
        {
            return Android.OS.Build.Brand;
        }

        public string GetDeviceModel()
        {
            return Android.OS.Build.Model;
        }

        public int GetDeviceSDK()
        {
            // SdkInt is the API level, for example 31 on Android 12. Release below is the version
            // string, such as 12.
            return (int)Android.OS.Build.VERSION.SdkInt;
        }

        public string GetDeviceSdkVersion()
        {
            return Android.OS.Build.VERSION.Release;
        }
    }
}
