// Stand-in for Mono.Android's Android.Content.ContextWrapper: base of activities and the application.
namespace Android.Content
{
    public class ContextWrapper : Context
    {
    }
}
