/*
 * Modal page that wires a logger, the two given view models and its XAML bindings into one add
 * view model, then calls that view model's AddDevShare when the add button is pressed. The modal
 * closes only after a successful add; the back button closes it unconditionally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Pages.Common;
using garsator.app.elsalin.ViewModel.DevShareCode;
using garsator.app.elsalin.ViewModel.Dev;
using ns.lib.common;

namespace garsator.app.elsalin.Pages.DevShare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevShareAddPage : ContentPage
    {
        protected AddDevShareViewModel Vm;

        public DevShareAddPage(DevViewModel devVm, DevShareMngViewModel mngVm)
        {
            InitializeComponent();
            IMyLog log = DependencyService.Get<IMyLog>();
            Vm = new AddDevShareViewModel(log, devVm, mngVm);
            // Set after Vm is built, so the XAML bindings resolve against this view model.
            BindingContext = Vm;
        }

        protected async void onBtnAddClicked(object sender, EventArgs e)
        {
            var result = await Vm.AddDevShare();
            // On failure the modal stays open and nothing else happens here.
            if (result.IsSuccess())
            {
                await Navigation.PopModalAsync();
            }
        }

        protected async void onBtnBackClicked(object sende, EventArgs e)
        {
            // Closes without calling AddDevShare, so nothing is added.
            await Navigation.PopModalAsync();
        }
    }

}
