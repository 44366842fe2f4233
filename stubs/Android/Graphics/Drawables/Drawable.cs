// Stand-in for Mono.Android's Android.Graphics.Drawables.Drawable: something a view draws.
namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }
}
