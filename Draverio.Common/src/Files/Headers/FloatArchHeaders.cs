namespace Draverio.Common.Files
{
    /// <summary>
    /// The FloatArch section header.
    /// </summary>
    public class FloatArchHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FloatArch;
        public override IFileHeader Create() { return new FloatArchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The FloatArch section header of files from version 3.0.0 on.
    /// </summary>
    public class FloatArchHeader_V3 : FloatArchHeader
    {
        public override IFileHeader Create() { return new FloatArchHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }
}
