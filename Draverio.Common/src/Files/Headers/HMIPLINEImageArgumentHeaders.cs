/*
 * Declares the HMIPLINEImageArgument section header, which carries only FileHeaderBase's data and
 * is valid for every file version from 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HMIPLINEImageArgument section header.
    /// </summary>
    public class HMIPLINEImageArgumentHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.HMIPLINEImageArgument;
        public override IFileHeader Create() { return new HMIPLINEImageArgumentHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
