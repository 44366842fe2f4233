// Stand-in for Mono.Android's Android.App.Activity: the lifecycle calls the launcher makes
// (through Instrumentation) and the members garsatorappelsalinDroid calls.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        /// <summary>The intent that started this activity.</summary>
        public Intent Intent { get; internal set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application.Current.CurrentActivity = this;
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnBackPressed()
        {
            FinishAffinity();
        }

        /// <summary>Finishes this activity and every one below it: the app leaves the screen.</summary>
        public void FinishAffinity()
        {
            OnPause();
            OnStop();
            Instrumentation.RaiseFinished(this);
        }

        internal void Create(Bundle b) => OnCreate(b);
        internal void Start() => OnStart();
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Stop() => OnStop();
        internal void NewIntent(Intent i) => OnNewIntent(i);
    }
}
