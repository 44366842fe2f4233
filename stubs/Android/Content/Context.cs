// Stand-in for Mono.Android's Android.Content.Context: system services and starting activities.
using System;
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

        /// <summary>Raised when something starts an activity of the system (a settings screen).</summary>
        public static event Action<Intent> ActivityStarted;

        public virtual string PackageName => GetType().Assembly.GetName().Name;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public Java.Lang.Class Class => Java.Lang.Class.FromType(GetType());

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

        public virtual void StartActivity(Intent intent)
        {
            ActivityStarted?.Invoke(intent);
        }
    }
}
