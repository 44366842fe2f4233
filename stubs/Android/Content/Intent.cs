// Stand-in for Mono.Android's Android.Content.Intent: an action, data, flags and extras.
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Extras is never null in this stub, unlike Android, where an intent that holds no extras
    /// returns null.
    /// </summary>
    public class Intent
    {
        public const string ExtraIntent = "android.intent.extra.INTENT";

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Java.Lang.Class Component { get; }
        public Bundle Extras { get; } = new Bundle();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, System.Type type)
        {
            Component = Java.Lang.Class.FromType(type);
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public override string ToString()
        {
            return (Action ?? Component?.Name) + (Data is null ? "" : " " + Data);
        }
    }
}
