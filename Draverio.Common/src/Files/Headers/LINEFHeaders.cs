/*
 * Declares the LINEF section header, which has no fields beyond FileHeaderBase and applies from
 * file version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LINEF section header.
    /// </summary>
    public class LINEFHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.LINEF;
        public override IFileHeader Create() { return new LINEFHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
