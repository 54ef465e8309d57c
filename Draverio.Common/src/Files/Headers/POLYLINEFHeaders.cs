/*
 * Declares the POLYLINEF section header, which has no fields beyond the base header and serves
 * files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The POLYLINEF section header.
    /// </summary>
    public class POLYLINEFHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.POLYLINEF;
        public override IFileHeader Create() { return new POLYLINEFHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
