// Stand-in for Mono.Android's Android.App.PendingIntent: an intent handed to the system to send
// later, and the sender it exposes.
using Android.Content;

namespace Android.App
{
    public class PendingIntent
    {
        public IntentSender IntentSender { get; }

        protected PendingIntent(IntentSender sender)
        {
            IntentSender = sender;
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(new IntentSender(context, intent));
        }
    }
}
