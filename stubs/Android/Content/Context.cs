// Stand-in for Mono.Android's Android.Content.Context: system services and starting activities.
using Android.Bluetooth;
using Android.Content.PM;
using Android.Locations;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        public const string LocationService = "location";
        public const string BluetoothService = "bluetooth";
        public const string PowerService = "power";

        public virtual string PackageName => GetType().Assembly.GetName().Name;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case LocationService: return LocationManager.Instance;
                case BluetoothService: return BluetoothManager.Instance;
                case PowerService: return PowerManager.Instance;
                default: return null;
            }
        }

        /// <summary>Headless the system's screens (settings) are not there: the screen says which one opened.</summary>
        public virtual void StartActivity(Intent intent)
        {
            Xamarin.Forms.Platform.Android.Screen.Print("[system screen] " + intent);
        }
    }
}
