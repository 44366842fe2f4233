/*
 * Modal page that binds a list to the view model's CloseActCol, marks tapped items selected and
 * lets the view model react to taps and radio changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garsator.app.elsalin.ViewModel.Control.Sens3;

namespace garsator.app.elsalin.Pages.Control.Sens3
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sens3CloseActPage : ContentPage
    {
        protected Sens3ManageViewModel Sens3MngVm;

        public Sens3CloseActPage(Sens3ManageViewModel sens3MngVm)
        {
            InitializeComponent();

            Sens3MngVm = sens3MngVm;

            ((ListView)this.FindByName("lvList")).ItemsSource = sens3MngVm.CloseActCol;
        }

        protected void onLvListItemTapped(Object sender, ItemTappedEventArgs e)
        {
            Sens3ActItem item = e.Item as Sens3ActItem;
            // A tap only sets Selected to true and never clears it, and the view model is notified
            // even if the item was already selected.
            if (!item.Selected)
            {
                item.Selected = true;
            }

            Sens3MngVm.HandleCloseActSelectionChanged();
        }

        protected void onActRadioBtnCheckedChanged(Object sender, EventArgs e)
        {
            Sens3MngVm.HandleCloseActSelectionChanged();
        }

        protected void onBtnBackClicked(Object sender, EventArgs e)
        {
            // The pop task is not awaited, so the handler returns before the modal closes.
            this.Navigation.PopModalAsync();
        }
    }
}
