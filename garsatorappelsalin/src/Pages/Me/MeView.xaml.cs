/*
 * Shows the "我" tab through a MeViewModel it creates and binds to, and opens the account and info
 * pages modally on taps. Each PushModalAsync is started without being awaited, so the handlers
 * return at once.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Pages.Login;
using garsator.app.elsalin.ViewModel.Me;

namespace garsator.app.elsalin.Pages.Me
{
    /// <summary>
    /// "我" tab of NavMainPage: login state, account pages, software and version info.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeView : ContentView
    {
        protected MeViewModel ViewModel;

        public MeView()
        {
            InitializeComponent();

            this.ViewModel = new MeViewModel();
            this.BindingContext = this.ViewModel;
        }

        /// <summary>
        /// Called by NavMainPage when this tab is selected; refreshes the login and version texts.
        /// </summary>
        public void SetToFront()
        {
            // Recomputes the bound texts from the current cached state, so a login or logout made
            // on another page shows up when the tab returns.
            this.ViewModel.Refresh();
        }

        // 点击用户：未登录时前往登录
        protected void onUserSlTapped(object sender, EventArgs e)
        {
            // A non-empty cached user GId counts as logged in, so tapping the user does nothing;
            // only a logged-out user reaches LoginPage.
            if (!string.IsNullOrEmpty(DataContext.Instance.GetXUserGId()))
            {
                return;
            }
            Navigation.PushModalAsync(new LoginPage());
        }

        protected void onModifyPasswordSlTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new ModifyPasswordPage());
        }

        protected void onSelfUnregistSlTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new SelfUnregistPage());
        }

        protected void onSoftwareInfoSlTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new SoftwareInfoPage());
        }

        protected void onVersionSlTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new VersionPage());
        }
    }
}
