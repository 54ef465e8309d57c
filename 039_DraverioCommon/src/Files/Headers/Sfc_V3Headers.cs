namespace Draverio.Common.Files
{
    /// <summary>
    /// The Sfc_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class SfcHeader_V3 : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.Sfc_V3;
        public override IFileHeader Create() { return new SfcHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }
}
