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

        public int Width { get; }
        public int Height { get; }

        internal Bitmap(byte[] data, int width, int height)
        {
            this.data = data;
            Width = width;
            Height = height;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(data, 0, data.Length);
            return true;
        }
    }
}
