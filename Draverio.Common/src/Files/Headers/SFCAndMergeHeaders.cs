/*
 * Defines the SFCAndMerge section header, which adds no fields and only sets its header type, its
 * factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCAndMerge section header.
    /// </summary>
    public class SFCAndMergeHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCAndMerge;
        public override IFileHeader Create() { return new SFCAndMergeHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
