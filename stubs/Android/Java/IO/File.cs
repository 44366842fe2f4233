// Stand-in for Mono.Android's Java.IO.File: a path.
namespace Java.IO
{
    public class File
    {
        public string AbsolutePath { get; }

        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }
    }
}
