/*
 * Declares the PolylineBSpline section header, which has no fields beyond the base header and
 * serves files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineBSpline section header.
    /// </summary>
    public class PolylineBSplineHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineBSpline;
        public override IFileHeader Create() { return new PolylineBSplineHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
