/*
 * Plays one media file on a modal page and shows its title in a toolbar label. The constructor
 * starts playback at once. When the media ends, it asks the user through UiUtil.Confirm whether to
 * leave or watch again: leaving pops the modal page, and watching again replays the same path. The
 * back button also pops the page.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Util;

namespace garsator.app.elsalin.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaPlayerPage : ContentPage
    {
        protected string Title;
        protected string MediaPath;

        public MediaPlayerPage(string title, string mediaPath)
        {
            InitializeComponent();
            Title=title;
            (FindByName("lbToolbarTittle") as Label).Text=title;
            MediaPath = mediaPath;
            // The named controls come from the XAML that InitializeComponent loads, so these
            // lookups must come after that call.
            var mePlayer = FindByName("mePlayer") as MediaElement;
            mePlayer.Source = MediaPath;
            mePlayer.Play();
            mePlayer.MediaEnded += (s, e) =>
            {
                UiUtil.Confirm("我看明白了，返回。", "返回", "再看一遍", (y) => 
                                                                {
                                                                    if (y)
                                                                    {
                                                                        // The pop is sent to the main thread because the
                                                                        // confirm callback is not assumed to run there.
                                                                        Device.BeginInvokeOnMainThread(() => { Navigation.PopModalAsync(); });
                                                                    }
                                                                    else
                                                                    {
                                                                        // Stopping and then setting the stored path again
                                                                        // before Play restarts the same media for another
                                                                        // viewing.
                                                                        mePlayer.Stop();
                                                                        mePlayer.Source = MediaPath;
                                                                        mePlayer.Play();
                                                                    }
                                                                });
            };
        }

        /// <summary>
        /// This lets the user leave before the media ends. The pop is not awaited.
        /// </summary>
        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
