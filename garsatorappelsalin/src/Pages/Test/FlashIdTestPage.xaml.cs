/*
 * Shows the connected device's flash ID on a test page. The constructor subscribes to the flash-ID
 * response event, the Get button sends a request only in the Work BLE state, and Back unsubscribes
 * before closing the modal.
 */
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
			DevVm.DevInfo.GetFlashIdResEvent += HandleGetFlashIdResEvent;
		}

		protected void HandleGetFlashIdResEvent(object sender, Data.Args.DevGIdTStruEventArgs<ns.protocol.xdev.sabw.res.DevSaBwGetFlashIdRes> e)
		{
			var res = e.Data.Value;
			// A negative Rslt shows as that number; otherwise IdArr shows as spaced hex, so bytes
			// 0A and 1B read "0A 1B".
			Device.BeginInvokeOnMainThread(() =>
			{
				(FindByName("lbFlashId") as Label).Text = res.Rslt < 0 ? $"{res.Rslt}" : BitConverter.ToString(res.IdArr).Replace("-", " ");
			});
		}

		protected void onBtnBackClicked(object sender, EventArgs e)
		{
			DevVm.DevInfo.GetFlashIdResEvent -= HandleGetFlashIdResEvent;
			Navigation.PopModalAsync();
		}

		protected void onBtnGetFlashIdClicked(object sender, EventArgs e)
		{
			if(Data.Dev.XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
			{
				Util.UiUtil.Toast("ble net work state != work");
				return;
			}
			DevVm.DevInfo.SendGetFlashIdReq(DevVm.DevInfo.Seq);
		}
	}
}
