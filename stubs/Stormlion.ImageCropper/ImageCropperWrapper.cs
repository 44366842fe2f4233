// Stand-in for Stormlion.ImageCropper's platform cropping screen (the package is not served).
// Headless there is no crop frame to drag: the user takes the whole picture, so a copy of the
// picked file in the temp folder is handed back uncropped, as the cropper's own new file.
using System;
using System.IO;
using Stormlion.ImageCropper;

[assembly: Xamarin.Forms.Dependency(typeof(ImageCropperWrapper))]

namespace Stormlion.ImageCropper
{
    public class ImageCropperWrapper : IImageCropperWrapper
    {
        public void ShowFromFile(ImageCropper imageCropper, string imageFile)
        {
            string cropped;
            try
            {
                cropped = Path.Combine(Path.GetTempPath(), "cropped_" + Guid.NewGuid().ToString("N") + Path.GetExtension(imageFile));
                File.Copy(imageFile, cropped);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[crop] cannot open {imageFile}: {ex.Message}");
                imageCropper.Faiure?.Invoke(ex.Message);
                return;
            }
            Console.WriteLine($"[crop] {imageFile} taken whole");
            imageCropper.Success?.Invoke(cropped);
        }
    }
}
