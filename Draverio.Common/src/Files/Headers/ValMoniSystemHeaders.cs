/*
 * Header for ValMoniSystem sections. It declares nothing beyond HeaderType, Create and version
 * 0.0.0, so all field handling is FileHeaderBase's.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValMoniSystem section header.
    /// </summary>
    public class ValMoniSystemHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValMoniSystem;
        public override IFileHeader Create() { return new ValMoniSystemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
