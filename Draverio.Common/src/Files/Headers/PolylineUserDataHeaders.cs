/*
 * Declares the PolylineUserData section header, which has no fields beyond the base header and
 * serves files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineUserData section header.
    /// </summary>
    public class PolylineUserDataHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineUserData;
        public override IFileHeader Create() { return new PolylineUserDataHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
