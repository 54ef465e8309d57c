/*
 * Declares the PolylineEntity section header, which has no fields beyond the base header and
 * serves files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineEntity section header.
    /// </summary>
    public class PolylineEntityHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineEntity;
        public override IFileHeader Create() { return new PolylineEntityHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
