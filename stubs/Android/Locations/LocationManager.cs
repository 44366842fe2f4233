// Stand-in for Mono.Android's Android.Locations.LocationManager: location providers are on.
namespace Android.Locations
{
    public class LocationManager
    {
        public const string GpsProvider = "gps";

        internal static readonly LocationManager Instance = new LocationManager();

        public bool IsProviderEnabled(string provider) => provider == GpsProvider;
    }
}
