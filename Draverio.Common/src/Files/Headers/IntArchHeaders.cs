namespace Draverio.Common.Files
{
    /// <summary>
    /// The IntArch section header.
    /// </summary>
    public class IntArchHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.IntArch;
        public override IFileHeader Create() { return new IntArchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The IntArch section header of files from version 3.0.0 on.
    /// </summary>
    public class IntArchHeader_V3 : IntArchHeader
    {
        public override IFileHeader Create() { return new IntArchHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }
}
