// Stand-in for Mono.Android's Android.Views.ViewGroup: a view holding views.
namespace Android.Views
{
    public class ViewGroup : View
    {
    }
}
