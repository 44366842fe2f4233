// Stand-in for Mono.Android's Android.Content.ActivityFlags (the flags garsatorappelsalinDroid sets).
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
    }
}
