/*
 * Declares the PolylineLine section header, which has no fields beyond the base header and serves
 * files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineLine section header.
    /// </summary>
    public class PolylineLineHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineLine;
        public override IFileHeader Create() { return new PolylineLineHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
