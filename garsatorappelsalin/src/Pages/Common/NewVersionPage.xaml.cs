/*
 * Displays new-version details in a modal page: the constructor wraps the given info in a view
 * model used for binding, the copy button puts its browser upgrade path on the clipboard, and the
 * back button closes the page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using garsator.app.elsalin.Data;
using garsator.app.elsalin.ViewModel.Common;
using garsator.app.elsalin.Util;


namespace garsator.app.elsalin.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewVersionPage : ContentPage
    {
        /// <summary>
        /// Set in the constructor and read by the copy handler.
        /// </summary>
        protected NewVersionViewModel Vm;
		
		public NewVersionPage(AppNewVersionInfo newVerInfo)
        {
            InitializeComponent();

            Vm = new NewVersionViewModel(newVerInfo);
            this.BindingContext = Vm;
        }

        #region public events
		protected async void onBtnCopyBrowserDlAddrClicked(object sender, EventArgs e)
        {
            // Awaited so the toast appears only after the clipboard write finishes.
            await Clipboard.SetTextAsync(Vm.BrowserUpgradePath);
            UiUtil.Toast("复制成功");
        }
		
		protected void onBtnBackClicked(object sender, EventArgs e)
        {
            // Pops the top modal page, so this page is expected to have been pushed modally.
            this.Navigation.PopModalAsync();
        }
        #endregion
    }
}
