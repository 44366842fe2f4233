/*
 * CompressImage takes a source file, a target width and height and an output path, and returns a
 * FileStream.
 */
using System.IO;

namespace garsator.app.elsalin.IService
{
    public interface IImageUtil
    {
        FileStream CompressImage(string fileName, int width, int height, string outPath);
    }
}
