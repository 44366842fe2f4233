// Stand-in for Mono.Android's Android.Content.IntentSender: sends its intent back to the app.
namespace Android.Content
{
    public class IntentSender
    {
        protected Context context;
        protected Intent intent;

        internal IntentSender(Context context, Intent intent)
        {
            this.context = context;
            this.intent = intent;
        }

        /// <summary>Delivers the intent with extra values to the running activity (OnNewIntent).</summary>
        internal void Send(System.Action<Android.OS.Bundle> fill)
        {
            fill(intent.Extras);
            (Android.App.Application.Current.CurrentActivity)?.NewIntent(intent);
        }
    }
}
