namespace Draverio.Common.Files
{
    /// <summary>
    /// The ECAM section header.
    /// </summary>
    public class ECAMHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ECAM;
        public override IFileHeader Create() { return new ECAMHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The ECAM section header of files from version 2.3.6 on.
    /// </summary>
    public class ECAMHeader_Version_2_3_6 : ECAMHeader
    {
        public override IFileHeader Create() { return new ECAMHeader_Version_2_3_6(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 6); }
    }
}
