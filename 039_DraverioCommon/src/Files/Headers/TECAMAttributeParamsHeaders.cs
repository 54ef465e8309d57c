namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMAttributeParams section header.
    /// </summary>
    public class TECAMAttributeHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMAttributeParams;
        public override IFileHeader Create() { return new TECAMAttributeHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
