/*
 * Declares the IntLine section header; it adds no fields to FileHeaderBase and covers files from
 * version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The IntLine section header.
    /// </summary>
    public class IntLineHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.IntLine;
        public override IFileHeader Create() { return new IntLineHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
