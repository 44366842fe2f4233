/*
 * Implements the application service for Android. Exiting finishes the current activity's task,
 * the package name and version are fixed strings, and device support is looked up in the shared
 * app-model table.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace garsator.app.elsalin.Droid.Services
{
    public class ApplicationService : IService.IApplicationService
    {
        public void ExitApp()
        {
            var act = Xamarin.Forms.Forms.Context as Android.App.Activity;
            // FinishAffinity closes this activity and the activities below it in its task that
            // share its affinity.
            act.FinishAffinity();
        }

        public string GetAppPackName()
        {
            return "com.torredor.garsator.app.elsalin.Android";
        }

        public string GetAppVersion()
        {
            return "1.0.31";
        }

        public bool IsSupportDevice(ushort devModel)
        {
            // The models XDevFactory.CreateXDev builds are the known app models.
            return ns.garsator.global.def.XDevAppModelDef.IsDevAppModelExists(devModel);
        }
    }
}
