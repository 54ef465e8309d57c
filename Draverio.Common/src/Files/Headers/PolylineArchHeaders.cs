/*
 * Declares the PolylineArch section header, which has no fields beyond the base header and serves
 * files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineArch section header.
    /// </summary>
    public class PolylineArchHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineArch;
        public override IFileHeader Create() { return new PolylineArchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
