/*
 * Declares the LINEI section header, which has no fields beyond FileHeaderBase and applies from
 * file version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LINEI section header.
    /// </summary>
    public class LINEIHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.LINEI;
        public override IFileHeader Create() { return new LINEIHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
