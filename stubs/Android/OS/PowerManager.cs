// Stand-in for Mono.Android's Android.OS.PowerManager: which packages are exempt from battery
// optimisation. Headless there is no battery: every package runs unrestricted.
namespace Android.OS
{
    public class PowerManager
    {
        internal static readonly PowerManager Instance = new PowerManager();

        public bool IsIgnoringBatteryOptimizations(string packageName) => true;
    }
}
