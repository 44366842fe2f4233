/*
 * Shows a modal barcode scanner that, once a code is read, stops scanning, unsubscribes, closes
 * itself and hands the decoded text to a caller-supplied callback. Scan results arrive through the
 * scanner's OnScanResult event, and the shutdown and navigation run on the main thread. Cancelling
 * shuts down the same way without calling the callback.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

using ns.tellania.cmn;



namespace garsator.app.elsalin.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScannerPage : ContentPage
    {
        private Action<string> ScanCallback = null;


        public ScannerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor hooks up the result event and starts scanning; the parameterless
        /// one leaves the scanner idle.
        /// </summary>
        public ScannerPage(Action<string> scanCallback)
        {
            InitializeComponent();

            ScanCallback = scanCallback;

            this.scanner.OnScanResult += HandleScanResult;

            // Configure
            this.scanner.Options = new ZXing.Mobile.MobileBarcodeScanningOptions()
            {
                DelayBetweenAnalyzingFrames = 5,
                DelayBetweenContinuousScans = 5000,
            };

            this.scanner.IsScanning = true;
            this.scanner.IsAnalyzing = true;
        }


        protected void HandleScanResult(ZXing.Result rslt)
        {
            // A null result becomes an empty string, so the callback never receives null.
            string s = (rslt != null) ? rslt.Text : string.Empty;

            Device.BeginInvokeOnMainThread(async () =>
            {
                this.scanner.IsScanning = false;
                this.scanner.IsAnalyzing = false;

                // Detaching here means later results no longer reach this handler.
                this.scanner.OnScanResult -= HandleScanResult;

                await Navigation.PopModalAsync();

                if (ScanCallback != null)
                {
                    // Task.Run queues the callback on another thread after the page has been
                    // popped, so the caller must marshal to the main thread before touching UI.
                    Task.Run(() => ScanCallback(s));
                }
            });
        }


        protected async void onCancelTapped(object sender, EventArgs e)
        {
            // This is the same shutdown as after a scan, but no callback runs, so the caller gets
            // no result.
            this.scanner.IsScanning = false;
            this.scanner.IsAnalyzing = false;

            this.scanner.OnScanResult -= HandleScanResult;

            await Navigation.PopModalAsync();
        }


        protected async void onUsePictureTapped(object sender, EventArgs e)
        {

        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
        }



    }


}
