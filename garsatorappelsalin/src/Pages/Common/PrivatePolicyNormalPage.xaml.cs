/*
 * Shows the privacy policy by pointing the page's web view at a bundled HTML file, picked by
 * runtime platform and joined to a base location from the platform service. The back button closes
 * the page by popping it off the modal stack.
 */
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Pages.Common
{
    public partial class PrivatePolicyNormalPage : ContentPage
    {
        public PrivatePolicyNormalPage()
        {
            InitializeComponent();

            IPlatformService _PlatformSrv = DependencyService.Get<IPlatformService>();


            WebView wbPrivatePolicy = FindByName("wbPrivatePolicy") as WebView;

            // Platform names are compared case-insensitively; on any platform other than Android
            // or iOS the web view's Source is left unset.
            if("Android".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                wbPrivatePolicy.Source = Path.Combine(_PlatformSrv.GetLocalFileResourceBaseUrl(), "welritor_privatepolicyandroid.html");
            }
            else if("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                wbPrivatePolicy.Source = Path.Combine(_PlatformSrv.GetLocalFileResourceBaseUrl(), "welritor_privatepolicyios.html");
            }
        }

        protected void onBtnBackClicked(Object sender, EventArgs e)
        {
            // Closes this page only when it was shown modally.
            Navigation.PopModalAsync();
        }

    }
}
