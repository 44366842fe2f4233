// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView (the package is not served). The headless
// camera looks at one picture, the file named by ELSALIN_SCAN_IMAGE (binary PGM/PPM, see
// PnmImage): once the view is scanning and analysing, it decodes the picture with ZXing.Net on a
// background thread, as a camera frame would be, and raises OnScanResult with the result.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        protected volatile bool isScanning;
        protected volatile bool isAnalyzing;
        protected bool framePending;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        public bool IsScanning
        {
            get { return isScanning; }
            set { isScanning = value; StartFrame(); }
        }

        public bool IsAnalyzing
        {
            get { return isAnalyzing; }
            set { isAnalyzing = value; StartFrame(); }
        }

        protected void StartFrame()
        {
            if (!isScanning || !isAnalyzing || framePending)
            {
                return;
            }
            framePending = true;
            Task.Run(async () =>
            {
                await Task.Delay(Options.DelayBetweenAnalyzingFrames);
                framePending = false;
                if (!isScanning || !isAnalyzing)
                {
                    return;
                }
                Result result = DecodeImage(Environment.GetEnvironmentVariable("ELSALIN_SCAN_IMAGE"));
                if (null != result && isScanning && isAnalyzing)
                {
                    OnScanResult?.Invoke(result);
                }
            });
        }

        protected static Result DecodeImage(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                Console.WriteLine("[scanner] no picture in front of the camera (ELSALIN_SCAN_IMAGE is not set)");
                return null;
            }
            try
            {
                var img = PnmImage.Load(path);
                var source = new RGBLuminanceSource(img.Pixels, img.Width, img.Height, img.Format);
                Result result = new BarcodeReaderGeneric().Decode(source);
                if (null == result)
                {
                    Console.WriteLine($"[scanner] no barcode found in {path}");
                }
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[scanner] cannot read {path}: {ex.Message}");
                return null;
            }
        }
    }
}
