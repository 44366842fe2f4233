// Stand-in for Mono.Android's Android.Graphics.BitmapFactory: reads an image file's size from its
// PNG or JPEG header; see Bitmap for what a decoded bitmap holds.
using System.IO;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            byte[] d = File.ReadAllBytes(pathName);
            int w = -1, h = -1;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            }
            else if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                // Walk the JPEG segments to the first start-of-frame marker.
                for (int i = 2; i + 9 < d.Length && d[i] == 0xFF;)
                {
                    byte m = d[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        break;
                    }
                    i += 2 + ((d[i + 2] << 8) | d[i + 3]);
                }
            }
            opts.OutWidth = w;
            opts.OutHeight = h;
            if (w < 0 || opts.InJustDecodeBounds)
            {
                return null;
            }
            return new Bitmap(d);
        }
    }
}
