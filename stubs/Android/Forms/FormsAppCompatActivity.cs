// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: hosts a Forms Application
// in the activity and passes the activity's lifecycle on (start, sleep, resume, back).
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Application application;
        bool started;
        bool stopped;

        /// <summary>
        /// The real activity builds native renderers as its content view; this stub only attaches
        /// the application to the text Screen.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
            Screen.Attach(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started)
            {
                started = true;
                application?.SendStart();
            }
            else if (stopped)
            {
                stopped = false;
                application?.SendResume();
            }
            Screen.Refresh();
        }

        protected override void OnStop()
        {
            base.OnStop();
            stopped = true;
            application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            if (!Screen.SendBackButtonPressed())
            {
                base.OnBackPressed();
            }
        }
    }
}
