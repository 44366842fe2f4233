/*
 * Shows a device's avatar in a list item: each time the binding context becomes a DevViewModel, it
 * fetches that device's avatar bytes by GId and shows them on the imgBtnAvator button, falling
 * back to a bundled icon if the fetch fails or returns no bytes.
 */
using System.IO;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garsator.app.elsalin.Pages.DevMng
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceItemView : ContentView
    {
        
        protected DevViewModel ViewModel;

        public DeviceItemView()
        {
            InitializeComponent();
            var avatorImgBtn = this.FindByName("imgBtnAvator") as ImageButton;

            this.BindingContextChanged += (s, e) =>
            {
                ViewModel = this.BindingContext as DevViewModel;
                // A null or non-DevViewModel context leaves the current image untouched.
                if (null == ViewModel)
                {
                    return;
                }

                byte[] avatorDataArr = null;
                bool isGetAvatorSucc = DataContext.Instance.DevInfoMng.GetDeviceAvator(ViewModel.GId, ref avatorDataArr).IsSuccess();
                if (isGetAvatorSucc)
                {
                    avatorDataArr = avatorDataArr ?? new byte[0];

                    if (avatorDataArr.Length > 0)
                    {
                        // The factory wraps the same array in a new stream each time it is called.
                        avatorImgBtn.Source = ImageSource.FromStream(() => { return new MemoryStream(avatorDataArr); });
                        return;
                    }
                }

                avatorImgBtn.Source = "app_icon_142.png";

            };
        }
    }
}
