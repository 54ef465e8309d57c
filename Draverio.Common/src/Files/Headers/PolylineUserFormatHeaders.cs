/*
 * Declares the PolylineUserFormat section header, which has no fields beyond the base header and
 * serves files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineUserFormat section header.
    /// </summary>
    public class PolylineUserFormatHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineUserFormat;
        public override IFileHeader Create() { return new PolylineUserFormatHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
