// Stand-in for Mono.Android's Android.OS.BuildVersionCodes (API levels).
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29,
        S = 31,
        Tiramisu = 33,
    }
}
