namespace Draverio.Common.Files
{
    /// <summary>
    /// A file that came with a project file, and what kind of file it is.
    /// </summary>
    public class FileAttached
    {
        public FileAttached(Enum_FileAttached e, string filename)
        {
            E = e;
            Filename = filename;
        }

        public Enum_FileAttached E { get; private set; }
        public string Filename { get; private set; }
    }
}
