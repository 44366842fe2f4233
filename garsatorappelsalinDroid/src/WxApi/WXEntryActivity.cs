/*
 * Declares an activity under a fixed Java class name that does nothing beyond the base OnCreate.
 */
namespace garsator.app.elsalin.Droid.WxApi
{
    [Android.App.Activity(Name="com.torredor.garsator.app.elsalin.WxApi.WXEntryActivity",
        Label = "WXEntryActivity")]
    public class WXEntryActivity : Android.App.Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
        }
    }
}
