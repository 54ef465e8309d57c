namespace Draverio.Common.Files
{
    /// <summary>
    /// The ZRNR section header.
    /// </summary>
    public class ZRNRHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ZRNR;
        public override IFileHeader Create() { return new ZRNRHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The ZRNR section header of files from version 2.2.66 on.
    /// </summary>
    public class ZRNRHeader_2_2_66 : ZRNRHeader
    {
        public override IFileHeader Create() { return new ZRNRHeader_2_2_66(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 66); }
    }
}
