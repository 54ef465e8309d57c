namespace Draverio.Common.Files
{
    /// <summary>
    /// The OtherParams section header.
    /// </summary>
    public class OtherParamsHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.OtherParams;
        public override IFileHeader Create() { return new OtherParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
