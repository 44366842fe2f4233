// Stand-in for Mono.Android's Android.Runtime.ResourceIdManager. On the phone it rewrites library
// resource ids to the app's; headless the ids in the Resource classes are used as they are.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
