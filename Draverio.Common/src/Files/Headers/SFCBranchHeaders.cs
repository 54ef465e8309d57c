/*
 * Defines the SFCBranch section header, with no fields of its own, only a header type, a factory
 * and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCBranch section header.
    /// </summary>
    public class SFCBranchHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCBranch;
        public override IFileHeader Create() { return new SFCBranchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
