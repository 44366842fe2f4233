// Stand-in for Mono.Android's Android.Content.PM.LaunchMode (how an activity is started again).
namespace Android.Content.PM
{
    public enum LaunchMode
    {
        SingleTop = 1,
    }
}
