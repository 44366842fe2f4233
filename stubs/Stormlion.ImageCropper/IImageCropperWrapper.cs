// Stand-in for Stormlion.ImageCropper's IImageCropperWrapper (the package is not served), the
// platform's cropping screen, got through DependencyService.
namespace Stormlion.ImageCropper
{
    public interface IImageCropperWrapper
    {
        void ShowFromFile(ImageCropper imageCropper, string imageFile);
    }
}
