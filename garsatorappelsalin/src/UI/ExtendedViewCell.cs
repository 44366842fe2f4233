/*
 * Adds a bindable SelectedBackgroundColor to ViewCell, defaulting to light gray RGB(237, 237,
 * 237). The CLR property reads and writes through the BindableProperty, so bindings and styles see
 * the same value.
 */
using Xamarin.Forms;

namespace garsator.app.elsalin.UI
{
    public class ExtendedViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create("SelectedBackgroundColor", typeof(Color), typeof(ExtendedViewCell), Color.FromRgb(237, 237, 237));

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
