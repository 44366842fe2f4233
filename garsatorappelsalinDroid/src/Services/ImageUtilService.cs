/*
 * Shrinks an image file and saves it as PNG at a new path. A bounds-only decode reads the size,
 * and an integer sample factor is taken from the shorter side. The full decode then runs, and the
 * result is written to a stream that is returned still open.
 */
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(garsator.app.elsalin.Droid.Services.ImageUtilService))]

namespace garsator.app.elsalin.Droid.Services
{
    public class ImageUtilService : garsator.app.elsalin.IService.IImageUtil
    {
        public System.IO.FileStream CompressImage(string fileName, int width, int height, string outPath)
        {
            Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
            //  inJustDecodeBounds属性设置为TRUE并调用返回为空的decode方法，BitmapFactory类相关方法后解码器仅仅读取到了图片的实际宽、高值至actul_w与actul_h内；
            options.InJustDecodeBounds = true;
            Android.Graphics.BitmapFactory.DecodeFile(fileName, options);


            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;

            int sampleSize = 1;
            if (outHeight > height || outWidth > width)
            {
                // Example: a 4000x3000 image with width 800 and height 600 takes the height
                // branch, so 3000/600 = 5. Integer division can give 0, which the decoder treats
                // as 1. A width or height of 0 throws here.
                sampleSize = outWidth > outHeight ? outHeight / height : outWidth / width;
            }
            options.InSampleSize = sampleSize;
            options.InJustDecodeBounds = false;
            var bitmap = Android.Graphics.BitmapFactory.DecodeFile(fileName, options);

            // CreateNew throws if outPath already exists. The caller must dispose the returned
            // stream, whose position is left at its end.
            FileStream stream = new FileStream(outPath, FileMode.CreateNew, FileAccess.ReadWrite);
            bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, stream);

            return stream;
        }
    }
}
