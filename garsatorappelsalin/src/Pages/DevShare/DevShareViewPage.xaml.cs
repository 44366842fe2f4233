/*
 * Shows one device share from the given view model as a modal page with a QR code built from the
 * share's id, and lets the user close the page or delete the share after confirming. The
 * constructor binds the view model and then builds the code, so CreateQrCode depends on Vm being
 * set first.
 */
using System;
using ns.tellania.cmn.error;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using garsator.app.elsalin.ViewModel.DevShareCode;
using garsator.app.elsalin.Util;

namespace garsator.app.elsalin.Pages.DevShare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevShareViewPage : ContentPage
    {
        protected DevShareItemViewModel Vm;

        public DevShareViewPage(DevShareItemViewModel vm)
        {
            InitializeComponent();
            Vm = vm;
            this.BindingContext = Vm;

            // Must run after Vm is assigned, because CreateQrCode reads Vm.DevShare.GId.
            this.CreateQrCode();
        }

        protected void CreateQrCode()
        {
            // 二维码生成
            string gidb64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Vm.DevShare.GId));
            string svCode = $"+devShare:1;{gidb64}";

            ZXingBarcodeImageView barcode = new ZXingBarcodeImageView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            barcode.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
            barcode.BarcodeOptions.Width = 300;
            barcode.BarcodeOptions.Height = 300;
            barcode.BarcodeOptions.Margin = 2;
            barcode.BarcodeValue = svCode;
            this.slQrcode.Children.Add(barcode);
        }

        protected async void onBtnBackClicked(object sender, EventArgs e)
        {
            await this.Navigation.PopModalAsync();
        }

        protected void onBtnDelClicked(object sender, EventArgs e)
        {
            UiUtil.Confirm("确定删除该共享吗?", "确定", "取消", async (y) =>
            {
                // Cancelling leaves both the page and the share unchanged.
                if (y == false) return;
                Error retc = await Vm.DelDevShare();
                // If deletion fails, the page simply stays open and no message is shown here.
                if (retc.IsSuccess())
                {
                    await this.Navigation.PopModalAsync();
                }
            });
        }
    }
}
