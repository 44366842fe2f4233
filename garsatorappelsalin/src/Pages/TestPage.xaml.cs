/*
 * Test page whose button opens a modal MediaPlayerPage for a video packaged with the app; the
 * modal push is started but not awaited.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garsator.app.elsalin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : ContentPage
    {
        public TestPage()
        {
            InitializeComponent();
        }

        protected void onPlayVideoClicked(object sender, EventArgs e)
        { 
            this.Navigation.PushModalAsync(new Common.MediaPlayerPage("video","ms-appx:///sens3_ble_pair.mp4") );
        }
    }
}
