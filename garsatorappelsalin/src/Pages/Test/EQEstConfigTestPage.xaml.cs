/*
 * Provides a modal test page for a device's battery EQEst settings. Two buttons send requests
 * through the shared device view model to read the settings or to write the sample interval and
 * sample point count. The constructor also starts a background polling loop. While the refresh
 * switch is on, that loop calls SendGetDnmc_V3_Req at most once a second and shows the battery and
 * EQEst voltages. Back sets a flag that ends the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ns.lib.common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Data.Dev.DevMod.Bat;
using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.Pages.Test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EQEstConfigTestPage : ContentPage
    {
        /// <summary>
        /// Set by the Back handler and checked by the polling loop on each pass, so the loop exits
        /// within one sleep.
        /// </summary>
        protected bool Disposing;
        protected DevViewModel DevVm;

        public EQEstConfigTestPage(DevViewModel devVm)
        {
            InitializeComponent();
            DevVm = devVm;

            // Runs on a worker thread because the loop blocks with Thread.Sleep.
            Task.Run(() =>
                TimingGetVoltage(FindByName("swRefreshVol") as Switch,
                    FindByName("lbRealtimeVol") as Label,
                    FindByName("lbEQEstVol") as Label));
        }

        protected void onBtnGetEQEstConfigClicked(object sender, System.EventArgs e)
        {
            DevVm.DevInfo.SendGetBatEQEstConfigReq();
        }

        protected void onBtnSetEQEstConfigClicked(object sender, System.EventArgs e)
        {
            // Empty, non-numeric, negative or above-65535 text is ignored and nothing is sent.
            if (!ushort.TryParse((FindByName("enSamIntMs") as Entry).Text, out var sampleIntMs) ||
                !ushort.TryParse((FindByName("enSamPts") as Entry).Text, out var samplePoints))
            {
                return;
            }

            DevVm.DevInfo.SendSetBatEQEstConfigReq(sampleIntMs, samplePoints);
        }

        protected void onBtnBackClicked(object sender, System.EventArgs e)
        {
            Disposing = true;
            Navigation.PopModalAsync();
        }

        protected void TimingGetVoltage(Switch swRefresh, Label lbRtVol, Label lbEQEstVol)
        {
            var lastTims = 0L;
            var batMod = DevVm.DevInfo as IBatMod;
            // If the device info is not an IBatMod, no polling happens and the labels keep their
            // initial text.
            if (null == batMod)
            {
                return;
            }

            while (!Disposing)
            {
                if (!swRefresh.IsToggled)
                {
                    Thread.Sleep(1000);
                    continue;
                }

                var time = TimeHelper.GetNowTimeStampInMs();
                // For example, if the last send was at 5000 ms and now is 5600 ms, that is under
                // 6000, so the loop waits 100 ms and checks again.
                if (time < lastTims + 1000)
                {
                    Thread.Sleep(100);
                    continue;
                }

                lastTims = time;
                DevVm.DevInfo.SendGetDnmc_V3_Req();

                // Label updates must run on the UI thread. They show batMod's current values,
                // which may predate the reply to this request.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    lbRtVol.Text = $"{batMod.BatVoltageInMv}mv";
                    lbEQEstVol.Text = $"{batMod.EQEstVoltageInMv}mv";
                });
            }
        }
    }
}
