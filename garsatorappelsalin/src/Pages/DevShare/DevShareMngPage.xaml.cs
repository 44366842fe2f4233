/*
 * Lists a device's shares: the constructor wraps the given device view model and a logger from the
 * dependency service, binds the list view to the view model's collection, then loads it. Taps open
 * modal add or detail pages, and back closes this modal page.
 */
using Acr.UserDialogs;
using ns.lib.common;
using System;
using garsator.app.elsalin.ViewModel.Dev;
using garsator.app.elsalin.ViewModel.DevShareCode;
using Xamarin.Forms;

namespace garsator.app.elsalin.Pages.DevShare
{
    public partial class DevShareMngPage : ContentPage
    {
        protected DevShareMngViewModel Vm;
        public DevShareMngPage(DevViewModel devVm)
        {
            InitializeComponent();
            IMyLog Mylog = DependencyService.Get<IMyLog>();
            Vm = new DevShareMngViewModel(Mylog, devVm);
            BindingContext = Vm;

            (FindByName("lvDsList") as ListView).ItemsSource = Vm.DevShareList;
            Vm.GetDevAllDevShare();
        }
        protected async void onAddDevShareTapped(object sender, EventArgs e)
        {
            // The add page receives this page's view model as well as the device one.
            await Navigation.PushModalAsync(new DevShareAddPage(Vm.DevVm, Vm));
        }

        protected async void onItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tappedItemVm = e.Item as DevShareItemViewModel;
            // The view model is told of the tap before the detail page opens.
            Vm.ItemTapped(tappedItemVm);
            await Navigation.PushModalAsync(new DevShareViewPage(tappedItemVm));
        }

        protected async void onBtnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
