// Stand-in for Xam.Plugin.Media's CrossMedia.Current (the package is not served). Headless, the
// gallery and the camera both give the picture file named by ELSALIN_PHOTO; with no such setting
// the user cancels and the result is null.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        public Task<MediaFile> PickPhotoAsync()
        {
            return Task.FromResult(Photo("gallery"));
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(Photo("camera"));
        }

        protected static MediaFile Photo(string from)
        {
            string path = Environment.GetEnvironmentVariable("ELSALIN_PHOTO");
            if (string.IsNullOrEmpty(path))
            {
                Console.WriteLine($"[{from}] cancelled (ELSALIN_PHOTO is not set)");
                return null;
            }
            Console.WriteLine($"[{from}] {path}");
            return new MediaFile(path);
        }
    }
}
