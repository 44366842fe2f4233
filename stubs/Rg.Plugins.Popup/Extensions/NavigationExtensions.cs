// Stand-in for Rg.Plugins.Popup's navigation extensions (the package is not served). Two app files
// import this namespace; a popup is shown the way the app shows PrivatePolicyPage, modally.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page)
        {
            return navigation.PushModalAsync(page);
        }
    }
}
