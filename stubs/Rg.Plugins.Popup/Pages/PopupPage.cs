// Stand-in for Rg.Plugins.Popup's PopupPage (the package is not served): a page shown over the
// current one, here a plain ContentPage that the app pushes modally; its Animation is kept but
// not played, as there is nothing to animate on the text screen.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }
    }
}
