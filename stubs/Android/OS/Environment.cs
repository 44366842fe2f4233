// Stand-in for Mono.Android's Android.OS.Environment: the shared ("external") storage folder,
// here the user's home folder.
namespace Android.OS
{
    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory =>
            new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile));
    }
}
