/*
 * Defines the SFCOutput section header, with no fields of its own, only a header type, a factory
 * and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCOutput section header.
    /// </summary>
    public class SFCOutputHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCOutput;
        public override IFileHeader Create() { return new SFCOutputHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
