/*
 * Marks the ARCI section with a header that adds no fields to FileHeaderBase, so its layout is the
 * base layout alone.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ARCI section header.
    /// </summary>
    public class ARCIHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ARCI;
        public override IFileHeader Create() { return new ARCIHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
