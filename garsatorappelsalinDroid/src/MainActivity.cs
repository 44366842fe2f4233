using Android.App;
using Android.OS;
using Xamarin.Forms;
using ns.lib.common;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Droid.Services;
using garsator.app.elsalin.Droid.Services.Log;

namespace garsator.app.elsalin.Droid
{
    /// <summary>
    /// The start: registers the app services this head holds, then loads the app. IMyLog must be
    /// registered before App() reads it.
    /// </summary>
    [Activity(Label = "elsalin", MainLauncher = true)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);

            DependencyService.RegisterSingleton<IMyLog>(new CLogService());
            DependencyService.RegisterSingleton<IPlatformService>(new PlatformService(this));
            DependencyService.Register<IApplicationService, ApplicationService>();

            LoadApplication(new App());
        }
    }
}
