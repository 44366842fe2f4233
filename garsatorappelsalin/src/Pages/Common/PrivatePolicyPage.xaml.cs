/*
 * Shows a privacy policy HTML file, chosen by runtime platform, in a popup web view with up to two
 * buttons whose captions the caller sets. Both buttons report their own caption to the one
 * callback given at construction, so the caller tells them apart by text. A back button pops the
 * modal stack instead.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivatePolicyPage : PopupPage
    {
        /// <summary>
        /// Stays null when no callback is passed, and the button handlers then do nothing.
        /// </summary>
        protected EventHandler<string> UserActioCallback = null;
        public PrivatePolicyPage( string leftBtnText, string rightBtnText, EventHandler<string> btnCallback = null)
        {
            InitializeComponent();
            WebView privatePolicyWebView = (this.FindByName("wbPrivatePolicy") as WebView);
            UserActioCallback = btnCallback;
            Button btnLeft = this.FindByName("btnLeft") as Button;
            // A null or empty caption hides its button, and the null check below keeps Text from
            // being null.
            btnLeft.IsVisible = !string.IsNullOrEmpty(leftBtnText);
            btnLeft.Text = leftBtnText == null ? "" : leftBtnText;

            Button btnRight = this.FindByName("btnRight") as Button;
            btnRight.IsVisible = !string.IsNullOrEmpty(rightBtnText);
            btnRight.Text = rightBtnText == null ? "" : rightBtnText;

            IPlatformService platformObj = DependencyService.Get<IPlatformService>();
            // On any other platform the web view gets no Source.
            if ("Android".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                // The file name is appended to the base path that the platform service returns.
                privatePolicyWebView.Source = Path.Combine(platformObj.GetLocalFileResourceBaseUrl(), "fengqishi_privatepolicyandroid.html");
            }
            else if ("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                privatePolicyWebView.Source = Path.Combine(platformObj.GetLocalFileResourceBaseUrl(), "fengqishi_privatepolicyios.html");
            }
        }

        protected void onBtnLeftClicked(object sender, System.EventArgs e)
        {
            if (UserActioCallback != null) { 
                var btn = sender as Button;
                // Only the caption is sent, so two buttons with the same caption give the callback
                // the same value.
                UserActioCallback(this, btn.Text); 
            }
        }

        protected void onBtnRightClicked(object sender, System.EventArgs e)
        {
            if (UserActioCallback != null)
            {
                var btn = sender as Button;
                UserActioCallback(this, btn.Text);
            }
        }

        protected void onBtnBackClicked(object sender, System.EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
