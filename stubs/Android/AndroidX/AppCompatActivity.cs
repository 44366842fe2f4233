// Stand-in for AndroidX.AppCompat's AppCompatActivity: base of Xamarin.Forms' activity.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
