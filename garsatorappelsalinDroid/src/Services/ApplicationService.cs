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
            // FinishAffinity finishes this activity and every activity below it in the same task.
            act.FinishAffinity();
        }

        public string GetAppPackName()
        {
            // Both values are fixed strings and are not read from the installed package.
            return "com.torredor.garsator.app.elsalin.Android";
        }

        public string GetAppVersion()
        {
            return "1.0.31";
        }

        public bool IsSupportDevice(ushort devModel)
        {
            // The models XDevFactory.CreateXDev builds.
            return ns.garsator.global.def.XDevAppModelDef.S1100 == devModel || ns.garsator.global.def.XDevAppModelDef.B1100 == devModel || ns.garsator.global.def.XDevAppModelDef.B2100 == devModel || ns.garsator.global.def.XDevAppModelDef.B2110 == devModel || ns.garsator.global.def.XDevAppModelDef.B2220 == devModel
                || ns.garsator.global.def.XDevAppModelDef.B3100 == devModel
                || ns.garsator.global.def.XDevAppModelDef.B3200 == devModel
                || ns.garsator.global.def.XDevAppModelDef.S3661 == devModel;
        }
    }
}
