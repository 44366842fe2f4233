// Stand-in for ZXing.Net.Mobile's MobileBarcodeScanningOptions (the package is not served).
namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        // Milliseconds the camera waits before it analyses a frame.
        public int DelayBetweenAnalyzingFrames { get; set; } = 150;
        // Milliseconds between two results of a continuous scan.
        public int DelayBetweenContinuousScans { get; set; } = 1000;
    }
}
