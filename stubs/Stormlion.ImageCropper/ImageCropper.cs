// Stand-in for Stormlion.ImageCropper's ImageCropper (the package is not served): the crop request
// with its result callbacks. Faiure is spelled as the app spells it.
using System;

namespace Stormlion.ImageCropper
{
    public class ImageCropper
    {
        // Gets the path of the cropped picture.
        public Action<string> Success { get; set; }
        // Gets why the picture could not be cropped.
        public Action<string> Faiure { get; set; }
    }
}
