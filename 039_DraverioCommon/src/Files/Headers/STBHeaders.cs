namespace Draverio.Common.Files
{
    /// <summary>
    /// The STB section header of files from version 3.0.5 on.
    /// </summary>
    public class STBHeader_V3_0_5 : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.STB;
        public override IFileHeader Create() { return new STBHeader_V3_0_5(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 5); }
    }
}
