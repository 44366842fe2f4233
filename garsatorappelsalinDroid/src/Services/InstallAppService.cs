/*
 * Installs an APK by writing it into a PackageInstaller session and committing that session with a
 * PendingIntent aimed back at this activity. The system later delivers an intent with the private
 * action and status extras to the activity. OnNewIntent then launches the confirmation screen for
 * a pending user action, or shows a toast for success, failure or an unknown code.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Java.IO;
using System;
using System.IO;


[assembly: Xamarin.Forms.Dependency(typeof(garsator.app.elsalin.Droid.Services.InstallAppService))]

namespace garsator.app.elsalin.Droid.Services
{
    /// <summary>
    /// Installs an APK through a PackageInstaller session. The result comes back as an intent
    /// carrying PACKAGE_INSTALLED_ACTION, which starts this activity; OnNewIntent handles it.
    /// </summary>
    [Activity(LaunchMode = LaunchMode.SingleTop)]
    public class InstallAppService : Android.App.Activity, garsator.app.elsalin.IService.IInstallPackageService
    {
        /// <summary>
        /// This only needs to match between the intent built in InstallPackage and the check in
        /// OnNewIntent. Intents with any other action are ignored.
        /// </summary>
        private const string PACKAGE_INSTALLED_ACTION =
            "com.example.android.apis.content.SESSION_API_PACKAGE_INSTALLED";
        public void InstallPackage(string filePath)
        {
            // The application context is used because an instance obtained through the dependency
            // registration is not a started activity and has no context of its own.
            Context context = Android.App.Application.Context;

            PackageInstaller packageInstaller = context.PackageManager!.PackageInstaller;
            PackageInstaller.SessionParams
                  sessionParams = new PackageInstaller.SessionParams(PackageInstallMode.FullInstall);
            // The returned id is the handle used to open the session for writing.
            int sessionId = packageInstaller.CreateSession(sessionParams);

            // 通过包安装程序和会话ID，我们可以用会话将APK写入
            PackageInstaller.Session session = packageInstaller.OpenSession(sessionId);
            // The APK must be completely written before Commit, since committing seals the
            // session.
            addApkToInstallSession(filePath, session);

            // 最后一步，我们创建
            // IntentSender，Android将使用它来确认我们创建了一个会话——并再次调用
            // 这个应用程序
            Intent intent = new Intent(context, typeof(InstallAppService));
            intent.SetAction(PACKAGE_INSTALLED_ACTION);
            // The installer reports status by sending to this sender, which starts this activity
            // with the action and status extras attached.
            var pendingIntent = PendingIntent.GetActivity(context, 0,
                    intent, Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntentFlags.Mutable : (PendingIntentFlags)0);
            var statusReceiver = pendingIntent.IntentSender;

            // commit通知系统创建了一个会话
            session.Commit(statusReceiver);
        }

        private void addApkToInstallSession(string filePath, PackageInstaller.Session session)
        {
            // It's recommended to pass the file size to openWrite(). Otherwise installation may fail
            // if the disk is almost full.
            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The session entry is named package. Offset 0 and length -1 write from the start
                // without declaring a size.
                using (Stream packageInSession = session.OpenWrite("package", 0, -1))
                {
                    fileStream.CopyTo(packageInSession);
                    packageInSession.Close();
                }
                fileStream.Close();
            }
            // The second collection reclaims objects whose finalizers ran during the wait after
            // the first collection.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Android starts this activity with the installer's first status; later ones reach
            // the running activity through OnNewIntent.
            OnNewIntent(Intent);
        }

        /// <summary>
        /// With SingleTop, a status sent while this activity is on top arrives here instead of
        /// creating a new instance.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            var extras = intent.Extras;
            if (PACKAGE_INSTALLED_ACTION.Equals(intent.Action))
            {
                int status = extras.GetInt("android.content.pm.extra.STATUS");
                string message = extras.GetString("android.content.pm.extra.STATUS_MESSAGE");
                switch (status)
                {
                    case (int)PackageInstallStatus.PendingUserAction:
                        // The installer supplies its own confirmation intent. After the user
                        // answers, another status intent is sent.
                        var confirmIntent = (Intent)extras.Get(Android.Content.Intent.ExtraIntent);
                        this.StartActivity(confirmIntent);

                        break;
                    case (int)PackageInstallStatus.Success:
                        Android.Widget.Toast.MakeText(this, "Install succeeded!",
                                Android.Widget.ToastLength.Short).Show();
                        break;
                    // Every failure code shares one toast that shows the numeric status and the
                    // installer's message.
                    case (int)PackageInstallStatus.Failure:
                    case (int)PackageInstallStatus.FailureAborted:
                    case (int)PackageInstallStatus.FailureBlocked:
                    case (int)PackageInstallStatus.FailureConflict:
                    case (int)PackageInstallStatus.FailureIncompatible:
                    case (int)PackageInstallStatus.FailureInvalid:
                    case (int)PackageInstallStatus.FailureStorage:
                        Android.Widget.Toast.MakeText(this, "Install failed! " + status + ", " + message,
                            Android.Widget.ToastLength.Short).Show();
                        break;
                    default:
                        Android.Widget.Toast.MakeText(this, "Unrecognized status received from installer: " + status,
                            Android.Widget.ToastLength.Short).Show();
                        break;
                }
            }
        }
    }
}
