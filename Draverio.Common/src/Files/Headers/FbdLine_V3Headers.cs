namespace Draverio.Common.Files
{
    /// <summary>
    /// The FbdLine_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class FbdLineHeader_V3 : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FbdLine_V3;
        public override IFileHeader Create() { return new FbdLineHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }
}
