// Stand-in for Mono.Android's Android.Net.Uri.
namespace Android.Net
{
    public class Uri
    {
        protected string text;

        protected Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}
