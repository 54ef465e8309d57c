/*
 * Declares the PolylineEllipseArch section header, which has no fields beyond the base header and
 * serves files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineEllipseArch section header.
    /// </summary>
    public class PolylineEllipseArchHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineEllipseArch;
        public override IFileHeader Create() { return new PolylineEllipseArchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
