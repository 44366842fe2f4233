// Stand-in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView (the package is not served). Setting
// BarcodeValue encodes it with ZXing.Net into the matrix the view would draw; the text screen
// shows the view by its BarcodeValue.
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : View
    {
        protected string barcodeValue;
        // The encoded barcode, the picture the view shows.
        protected BitMatrix matrix;

        public BarcodeFormat BarcodeFormat { get; set; } = BarcodeFormat.QR_CODE;
        public EncodingOptions BarcodeOptions { get; set; } = new EncodingOptions();

        public string BarcodeValue
        {
            get { return barcodeValue; }
            set
            {
                barcodeValue = value;
                var writer = new BarcodeWriterGeneric { Format = BarcodeFormat, Options = BarcodeOptions };
                matrix = string.IsNullOrEmpty(value) ? null : writer.Encode(value);
            }
        }
    }
}
