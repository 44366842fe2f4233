/*
 * Sends lock e-motor condition requests to the device. Get asks for the current setting, Enable
 * sets VbrtAlmOrWhlMove and Disable sets Forbiden, each cast to a single byte. No response event
 * is subscribed, so this page shows no reply.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ns.protocol.xdev.sabw.emotor;

using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.Pages.Test
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LockEmotorTestPage : ContentPage
	{
		protected DevViewModel DevVm;
		public LockEmotorTestPage(DevViewModel devVm)
		{
			InitializeComponent();

			DevVm = devVm;
		}

		protected void onBtnGetLockEmotorClicked(object sender, EventArgs e)
		{
			DevVm.DevInfo.SendGetLockEmotorCdnReq();
		}

		protected void onBtnEnableLockEmotorClicked(object sender, EventArgs e)
		{
			DevVm.DevInfo.SendSetLockEmotorCdnReq((byte)DevLockEmotorCdnDef.VbrtAlmOrWhlMove);
		}

		protected void onBtnDisableLockEmotorClicked(object sender, EventArgs e)
		{
			DevVm.DevInfo.SendSetLockEmotorCdnReq((byte)DevLockEmotorCdnDef.Forbiden);
		}

		protected void onBtnBackClicked(object sender, EventArgs e)
		{
			// With no event subscription, closing needs no cleanup first.
			Navigation.PopModalAsync();
		}
	}
}
