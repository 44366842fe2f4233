// Part of the ZXing.Net.Mobile.Forms stand-in: reads the picture the headless "camera" sees, a
// binary PGM (P5, grey) or PPM (P6, RGB) file with 8-bit samples, for ZXing.Net to decode.
using System;
using System.IO;
using System.Text;

namespace ZXing.Net.Mobile.Forms
{
    internal class PnmImage
    {
        public byte[] Pixels { get; protected set; }
        public int Width { get; protected set; }
        public int Height { get; protected set; }
        public RGBLuminanceSource.BitmapFormat Format { get; protected set; }

        public static PnmImage Load(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            int pos = 0;
            string magic = NextToken(data, ref pos);
            int width = int.Parse(NextToken(data, ref pos));
            int height = int.Parse(NextToken(data, ref pos));
            int maxVal = int.Parse(NextToken(data, ref pos));
            pos++; // the single whitespace before the raster
            int channels;
            if ("P5" == magic)
            {
                channels = 1;
            }
            else if ("P6" == magic)
            {
                channels = 3;
            }
            else
            {
                throw new InvalidDataException($"{path}: not a binary PGM (P5) or PPM (P6) image");
            }
            if (maxVal > 255)
            {
                throw new InvalidDataException($"{path}: only 8-bit samples are read");
            }
            var img = new PnmImage
            {
                Width = width,
                Height = height,
                Format = (1 == channels) ? RGBLuminanceSource.BitmapFormat.Gray8 : RGBLuminanceSource.BitmapFormat.RGB24,
                Pixels = new byte[width * height * channels]
            };
            Array.Copy(data, pos, img.Pixels, 0, img.Pixels.Length);
            return img;
        }

        // The next header field, skipping whitespace and '#' comments.
        protected static string NextToken(byte[] data, ref int pos)
        {
            while (pos < data.Length && (char.IsWhiteSpace((char)data[pos]) || '#' == data[pos]))
            {
                if ('#' == data[pos])
                {
                    while (pos < data.Length && '\n' != data[pos])
                    {
                        pos++;
                    }
                }
                else
                {
                    pos++;
                }
            }
            var sb = new StringBuilder();
            while (pos < data.Length && !char.IsWhiteSpace((char)data[pos]))
            {
                sb.Append((char)data[pos++]);
            }
            return sb.ToString();
        }
    }
}
