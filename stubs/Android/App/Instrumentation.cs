// Stand-in for Mono.Android's Android.App.Instrumentation: how the system (here the launcher)
// drives an activity's lifecycle.
using System;
using Android.OS;

namespace Android.App
{
    public class Instrumentation
    {
        /// <summary>Raised when an activity finishes (the app leaves the screen).</summary>
        public static event Action<Activity> Finished;

        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.Create(icicle);
        public void CallActivityOnStart(Activity activity) => activity.Start();
        public void CallActivityOnResume(Activity activity) => activity.Resume();
        public void CallActivityOnPause(Activity activity) => activity.Pause();
        public void CallActivityOnStop(Activity activity) => activity.Stop();

        internal static void RaiseFinished(Activity activity) => Finished?.Invoke(activity);
    }
}
