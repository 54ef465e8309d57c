namespace Draverio.Common.Files
{
    /// <summary>
    /// The first header of a formatted file: its kind, version and flags, the project (or library)
    /// header, and the sizes of the areas that follow it.
    /// </summary>
    public class FileHeader : FileHeaderBase
    {
        public int dwMagic;
        public FileVersion stFileVersion = new FileVersion();
        public int dwFlags;
        public int lpProject = -1;
        public int dwHeadersCount;
        public int dwHeadersSize;
        public int dwStringsSize;
        public int dwFreeSize;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.File;
        public override IFileHeader Create() { return new FileHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwMagic);
            fields.Version(ref stFileVersion);
            fields.Int(ref dwFlags);
            fields.Int(ref lpProject);
            fields.Int(ref dwHeadersCount);
            fields.Int(ref dwHeadersSize);
            fields.Int(ref dwStringsSize);
            fields.Int(ref dwFreeSize);
        }
    }

    /// <summary>
    /// The table of the headers in a file: a pointer and a size for each.
    /// </summary>
    public class FileHeaderEnumerable : FileHeaderBase
    {
        public int[] dwData;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.FileHeaderEnumerable;
        public override IFileHeader Create() { return new FileHeaderEnumerable(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Ints(ref dwData);
        }
    }
}
