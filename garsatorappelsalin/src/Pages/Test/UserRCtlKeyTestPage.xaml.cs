/*
 * A test page that reads and writes user remote-control key sets on a device through the shared
 * DevVm.DevInfo. The constructor subscribes to the get and set response events. The read button
 * resets the labels, then sends a get request, and the get-response handler fills the labels in
 * later. The set button sends fixed test codes, and the set-response handler reports the echoed
 * result. The back button removes both subscriptions before closing the modal page.
 */
using ns.tellania.cmn.error;
using ns.protocol.xdev.common.res;
using ns.protocol.xdev.rctl;
using ns.protocol.xdev.sabw.res;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;
using garsator.app.elsalin.ViewModel;

namespace garsator.app.elsalin.Pages.Test
{
	[Xamarin.Forms.Xaml.XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserRCtlKeyTestPage : ContentPage
	{
		/// <summary>
		/// View model passed in by the caller; its DevInfo both sends the requests and raises the
		/// response events this page handles.
		/// </summary>
		protected DevViewModel DevVm;

		public UserRCtlKeyTestPage(DevViewModel devVm)
        {
			InitializeComponent();
			DevVm = devVm;

			// These subscriptions stay attached until onBtnBackClicked removes them.
			DevVm.DevInfo.GetUserRCtlKeyResEvent += HandleGetUserRCtlKeyResEvent;
			DevVm.DevInfo.SetUserRCtlKeyResEvent += HandleSetUserRCtlKeyResEvent;
        }

		protected void HandleGetUserRCtlKeyResEvent(object sender, DevGIdTStruEventArgs<DevSaBwGetUserRCtlKeyRes> e)
        {
			// A negative result counts as failure: it is toasted and the labels keep their
			// placeholder text.
			if(e.Data.Value.Rslt < 0)
            {
				UiUtil.Toast($"get user rctl key rslt:{e.Data.Value.Rslt}");
				return;
            }

			// The indexing below needs at least two sets with at least four codes each, or it
			// throws IndexOutOfRangeException.
			DevRCtlHL3COneSetKey[] setKeyArr = e.Data.Value.SetKeyArr;

			// Label writes are posted to the main thread, so this handler can be raised from any
			// thread. Each code prints D0 D1 D2 as two hex digits, e.g. D0=11, D1=26, D2=129 gives
			// "0B 1A 81 ".
			Device.BeginInvokeOnMainThread(() =>
			{
				(this.FindByName("lbUserKey00") as Label).Text = $"{setKeyArr[0].CodeArr[0].D0:X2} {setKeyArr[0].CodeArr[0].D1:X2} {setKeyArr[0].CodeArr[0].D2:X2} ";
				(this.FindByName("lbUserKey01") as Label).Text = $"{setKeyArr[0].CodeArr[1].D0:X2} {setKeyArr[0].CodeArr[1].D1:X2} {setKeyArr[0].CodeArr[1].D2:X2} ";
				(this.FindByName("lbUserKey02") as Label).Text = $"{setKeyArr[0].CodeArr[2].D0:X2} {setKeyArr[0].CodeArr[2].D1:X2} {setKeyArr[0].CodeArr[2].D2:X2} ";
				(this.FindByName("lbUserKey03") as Label).Text = $"{setKeyArr[0].CodeArr[3].D0:X2} {setKeyArr[0].CodeArr[3].D1:X2} {setKeyArr[0].CodeArr[3].D2:X2} ";

				(this.FindByName("lbUserKey10") as Label).Text = $"{setKeyArr[1].CodeArr[0].D0:X2} {setKeyArr[1].CodeArr[0].D1:X2} {setKeyArr[1].CodeArr[0].D2:X2} ";
				(this.FindByName("lbUserKey11") as Label).Text = $"{setKeyArr[1].CodeArr[1].D0:X2} {setKeyArr[1].CodeArr[1].D1:X2} {setKeyArr[1].CodeArr[1].D2:X2} ";
				(this.FindByName("lbUserKey12") as Label).Text = $"{setKeyArr[1].CodeArr[2].D0:X2} {setKeyArr[1].CodeArr[2].D1:X2} {setKeyArr[1].CodeArr[2].D2:X2} ";
				(this.FindByName("lbUserKey13") as Label).Text = $"{setKeyArr[1].CodeArr[3].D0:X2} {setKeyArr[1].CodeArr[3].D1:X2} {setKeyArr[1].CodeArr[3].D2:X2} ";

			});

		} 

		/// <summary>
		/// Placeholder text marks the values as unknown until the get-response handler overwrites
		/// them.
		/// </summary>
		protected void onBtnReadUserKeyClicked(object sender, EventArgs e)
		{
			(this.FindByName("lbUserKey00") as Label).Text = "xx xx xx"; 
			(this.FindByName("lbUserKey01") as Label).Text = "xx xx xx"; 
			(this.FindByName("lbUserKey02") as Label).Text = "xx xx xx";
			(this.FindByName("lbUserKey03") as Label).Text = "xx xx xx";

			(this.FindByName("lbUserKey10") as Label).Text = "xx xx xx";
			(this.FindByName("lbUserKey11") as Label).Text = "xx xx xx";
			(this.FindByName("lbUserKey12") as Label).Text = "xx xx xx";
			(this.FindByName("lbUserKey13") as Label).Text = "xx xx xx";

			// Requests are sent only while the BLE network state is Work.
			if (Data.Dev.XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("ble net work state != work");
				return;
            }

			// Success here only means the request was sent; the key values arrive later through
			// HandleGetUserRCtlKeyResEvent.
			Error err = DevVm.DevInfo.SendGetUserRctlKeyReq(DevVm.DevInfo.Seq);
			if(!err.IsSuccess())
            {
				UiUtil.Toast($"send get user rctl key req failed:{err.No}");
				return;
            }

			UiUtil.Toast("send success");
		}

		protected void onBtnSetUserKeyClicked(object sender, EventArgs e)
        {
			// Fixed test values. Within each set, D1 and D0 stay the same and only D2 changes from
			// code to code, e.g. 129, 65, 33, 17 in set 0.
			DevRCtlHL3COneSetKey[] keyArr = new DevRCtlHL3COneSetKey[2];

			keyArr[0].CodeArr = new DevRCtlHL3CKeyCodeItem[4];
			keyArr[0].CodeArr[0].D2 = 129;
			keyArr[0].CodeArr[0].D1 = 26;
			keyArr[0].CodeArr[0].D0 = 11;
			keyArr[0].CodeArr[1].D2 = 65;
			keyArr[0].CodeArr[1].D1 = 26;
			keyArr[0].CodeArr[1].D0 = 11;
			keyArr[0].CodeArr[2].D2 = 33;
			keyArr[0].CodeArr[2].D1 = 26;
			keyArr[0].CodeArr[2].D0 = 11;
			keyArr[0].CodeArr[3].D2 = 17;
			keyArr[0].CodeArr[3].D1 = 26;
			keyArr[0].CodeArr[3].D0 = 11;

			keyArr[1].CodeArr = new DevRCtlHL3CKeyCodeItem[4];
			keyArr[1].CodeArr[0].D2 = 138;
			keyArr[1].CodeArr[0].D1 = 27;
			keyArr[1].CodeArr[0].D0 = 12;
			keyArr[1].CodeArr[1].D2 = 74;
			keyArr[1].CodeArr[1].D1 = 27;
			keyArr[1].CodeArr[1].D0 = 12;
			keyArr[1].CodeArr[2].D2 = 42;
			keyArr[1].CodeArr[2].D1 = 27;
			keyArr[1].CodeArr[2].D0 = 12;
			keyArr[1].CodeArr[3].D2 = 26;
			keyArr[1].CodeArr[3].D1 = 27;
			keyArr[1].CodeArr[3].D0 = 12;

			if (Data.Dev.XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
			{
				UiUtil.Toast("ble network state != work");
				return;
			}

			// The 0 argument goes with keyArr[0], as the failure toast's "set 0" reports.
			Error err = DevVm.DevInfo.SendSetUserRCtlKeyReq(DevVm.DevInfo.Seq, 0, keyArr[0]);
            if(!err.IsSuccess())
            {
				UiUtil.Toast($"set user rctl key set 0 failed {err.No}");
				return;
            }

			UiUtil.Toast("send success");
		}

		/// <summary>
		/// Only toasts the echoed sequence, result and parameter; no labels change.
		/// </summary>
		protected void HandleSetUserRCtlKeyResEvent(object sender, DevGIdTStruEventArgs<DevU8SeqS8RsltU8ParamRes> e)
        {
			UiUtil.Toast($"rec set user rctl key res, seq/res/pa:{e.Data.Value.Seq}/{e.Data.Value.Rslt}/{e.Data.Value.Param}");
		} 

		protected void onBtnBackClicked(object sender, EventArgs e)
        {
			// Unsubscribing before the pop keeps DevInfo from calling handlers on a page that has
			// closed.
			DevVm.DevInfo.GetUserRCtlKeyResEvent -= HandleGetUserRCtlKeyResEvent;
			DevVm.DevInfo.SetUserRCtlKeyResEvent -= HandleSetUserRCtlKeyResEvent;

			this.Navigation.PopModalAsync();
		}
	}
}
