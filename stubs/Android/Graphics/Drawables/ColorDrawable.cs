// Stand-in for Mono.Android's Android.Graphics.Drawables.ColorDrawable: a plain colour.
namespace Android.Graphics.Drawables
{
    public class ColorDrawable : Drawable
    {
        public Color Color { get; }

        public ColorDrawable(Color color)
        {
            Color = color;
        }
    }
}
