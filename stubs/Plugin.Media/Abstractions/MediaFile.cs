// Stand-in for Xam.Plugin.Media's MediaFile (the package is not served): a picture on the phone.
namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public string Path { get; }

        public MediaFile(string path)
        {
            Path = path;
        }
    }
}
