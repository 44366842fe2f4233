// Stand-in for Mono.Android's Android.Widget.Toast: Show prints the text on the text screen.
using Android.Content;

namespace Android.Widget
{
    public class Toast
    {
        protected string text;

        protected Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            Xamarin.Forms.Platform.Android.Screen.Print("[toast] " + text);
        }
    }
}
