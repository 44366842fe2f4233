// Stand-in for Mono.Android's Android.OS.Build: the identity of the (headless) phone.
namespace Android.OS
{
    public static class Build
    {
        public static string Manufacturer => "Headless";
        public static string Product => "headless_phone";
        public static string Brand => "Headless";
        public static string Model => "Headless Phone";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }
}
