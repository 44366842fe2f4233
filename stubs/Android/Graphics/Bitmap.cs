// Stand-in for Mono.Android's Android.Graphics.Bitmap. Headless there is no image codec: a bitmap
// keeps the bytes of the file it was decoded from, and Compress writes those bytes unchanged.
using System.IO;

namespace Android.Graphics
{
    public class Bitmap
    {
        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp,
        }

        protected byte[] data;

        internal Bitmap(byte[] data)
        {
            this.data = data;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(data, 0, data.Length);
            return true;
        }
    }
}
