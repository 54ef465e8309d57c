/*
 * Declares the POLYLINEI section header, which has no fields beyond the base header and serves
 * files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The POLYLINEI section header.
    /// </summary>
    public class POLYLINEIHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.POLYLINEI;
        public override IFileHeader Create() { return new POLYLINEIHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
