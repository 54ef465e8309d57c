/*
 * Declares the HSCS section header, which adds no fields to FileHeaderBase and applies from file
 * version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HSCS section header.
    /// </summary>
    public class HSCSHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.HSCS;
        public override IFileHeader Create() { return new HSCSHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
