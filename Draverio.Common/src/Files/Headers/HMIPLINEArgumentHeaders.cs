/*
 * Declares the HMIPLINEArgument section header; it adds no fields to FileHeaderBase and applies
 * from file version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HMIPLINEArgument section header.
    /// </summary>
    public class HMIPLINEArgumentHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.HMIPLINEArgument;
        public override IFileHeader Create() { return new HMIPLINEArgumentHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
