/*
 * Reads and writes the device's OpenMs setting. The constructor subscribes to the config response
 * event, whose handler writes the error code into lbOpenMs when Rslt is negative, or Cfg.OpenMs
 * otherwise. Set parses enOpenMs as a ushort before sending, and Back unsubscribes before closing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.Pages.Test
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SLCtrlConfigTestPage : ContentPage
	{
		protected DevViewModel DevVm;
		public SLCtrlConfigTestPage(DevViewModel devVm)
		{
			InitializeComponent();

			DevVm = devVm;
			DevVm.DevInfo.GetSLCtrlCfgResEvent += HandleGetSLCtrlCfgResEvent;
		}

		protected void HandleGetSLCtrlCfgResEvent(object sender, Data.Args.DevGIdTStruEventArgs<ns.protocol.xdev.sabw.res.DevSaBwGetSLCtrlCfgRes> e)
		{
			var res = e.Data.Value;
			Device.BeginInvokeOnMainThread(() =>
			{
				(FindByName("lbOpenMs") as Label).Text = res.Rslt < 0 ? $"{res.Rslt}" : $"{res.Cfg.OpenMs}";
			});
		}

		protected void onBtnGetConfigClicked(object sender, EventArgs e)
		{
			DevVm.DevInfo.SendGetSLCtrlConfigReq();
		}

		protected void onBtnSetConfigClicked(object sender, EventArgs e)
		{
			// Text like "1500" sends 1500 ms; empty text, values above 65535 and
			// non-numeric text send nothing.
			ushort openMs;
			if (!ushort.TryParse((FindByName("enOpenMs") as Entry).Text, out openMs))
				return;
			DevVm.DevInfo.SendSetSLCtrlConfigReq(openMs);
		}

		protected void onBtnBackClicked(object sender, EventArgs e)
		{
			// Unsubscribing first keeps the device from calling this handler on a page that has
			// already been popped.
			DevVm.DevInfo.GetSLCtrlCfgResEvent -= HandleGetSLCtrlCfgResEvent;
			Navigation.PopModalAsync();
		}
	}
}
