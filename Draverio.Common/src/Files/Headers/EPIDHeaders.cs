/*
 * Declares the EPID header type with no fields of its own; it reports version 0.0.0 and creates
 * instances of its own type.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The EPID section header.
    /// </summary>
    public class EPIDHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.EPID;
        public override IFileHeader Create() { return new EPIDHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
