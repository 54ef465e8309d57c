/*
 * Declares the PolylineEllipse section header, which has no fields beyond the base header and
 * serves files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineEllipse section header.
    /// </summary>
    public class PolylineEllipseHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineEllipse;
        public override IFileHeader Create() { return new PolylineEllipseHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
