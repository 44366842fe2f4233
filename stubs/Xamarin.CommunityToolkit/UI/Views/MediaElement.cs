// Stand-in for Xamarin.CommunityToolkit's MediaElement (the package is not served). Headless there
// is no video: Play shows the source on the console and the clip ends at once, raising MediaEnded
// on the main thread after the caller's current work.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class MediaElement : View
    {
        // Counts Play calls, so a Stop or a later Play cancels the end of an earlier one.
        protected int playCount;
        protected bool isPlaying;

        public string Source { get; set; }
        public Aspect Aspect { get; set; }
        public bool ShowsPlaybackControls { get; set; }

        public event EventHandler MediaEnded;

        public void Play()
        {
            int count = ++playCount;
            isPlaying = true;
            Console.WriteLine($"[media] playing {Source}");
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!isPlaying || count != playCount)
                {
                    return;
                }
                isPlaying = false;
                Console.WriteLine($"[media] ended {Source}");
                MediaEnded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
