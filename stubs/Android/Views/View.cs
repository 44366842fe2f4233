// Stand-in for Mono.Android's Android.Views.View: what garsatorappelsalinDroid sets on a native view.
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View
    {
        public Drawable Background { get; set; }

        public void SetBackground(Drawable background)
        {
            Background = background;
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
            Background = new ColorDrawable(color);
        }
    }
}
