/*
 * Marks the ARCF section with a header that adds no fields to FileHeaderBase, so its layout is the
 * base layout alone.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ARCF section header.
    /// </summary>
    public class ARCFHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ARCF;
        public override IFileHeader Create() { return new ARCFHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
