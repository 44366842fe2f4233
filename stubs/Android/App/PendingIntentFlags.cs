// Stand-in for Mono.Android's Android.App.PendingIntentFlags: the flags the app passes when it makes a
// pending intent.
namespace Android.App
{
    public enum PendingIntentFlags
    {
        Mutable = 0x2000000,
    }
}
