/*
 * Shows the shared view model's away-act items in a modal list; tapping an item or toggling its
 * radio button marks the change and then calls the view model's away-act selection handler.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.ViewModel.Control.Sens3;

namespace garsator.app.elsalin.Pages.Control.Sens3
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sens3AwayActPage : ContentPage
    {
        protected Sens3ManageViewModel Vm;

        public Sens3AwayActPage (Sens3ManageViewModel vm)
        {
			InitializeComponent ();

            Vm = vm;

            // The list uses the view model's collection directly, so both the page and the view
            // model see the same items.
            lvList.ItemsSource = vm.AwayActCol;
        }

		/**
		 * 页面后退
		 * */
		protected void onBtnBackClicked(object? sender, System.EventArgs e)
		{
			this.Navigation.PopModalAsync();
		}

        /// <summary>
        /// 用户点击列表项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void onLvListItemTapped(object? sender, ItemTappedEventArgs e)
		{
			Sens3ActItem item = e.Item as Sens3ActItem;
			// A tap only ever sets Selected to true and never clears an item that is already
			// selected.
			if (!item.Selected)
			{
				item.Selected = true;
			}
			Vm.HandleAwayActSelectionChanged();
		}

        protected void onActRadioBtnCheckedChanged(object? sender, System.EventArgs e)
        {
			Vm.HandleAwayActSelectionChanged();
        }
	}
}
