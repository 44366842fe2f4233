using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.Pages.Test
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FlashIdTestPage : ContentPage
	{
		protected DevViewModel DevVm;
		public FlashIdTestPage(DevViewModel devVm)
		{
			InitializeComponent();

			DevVm = devVm;
		}

		protected void onBtnBackClicked(object sender, EventArgs e)
		{
			Navigation.PopModalAsync();
		}

		protected void onBtnGetFlashIdClicked(object sender, EventArgs e)
		{
			// Requests go out only while the BLE network state is Work; otherwise a toast is shown
			// and nothing is sent.
			if(Data.Dev.XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
			{
				Util.UiUtil.Toast("ble net work state != work");
				return;
			}
			DevVm.DevInfo.SendGetFlashIdReq(DevVm.DevInfo.Seq);
		}
	}
}
