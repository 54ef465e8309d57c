/*
 * Defines the SFCMerge section header, with no fields of its own, only a header type, a factory
 * and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCMerge section header.
    /// </summary>
    public class SFCMergeHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCMerge;
        public override IFileHeader Create() { return new SFCMergeHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
