/*
 * Defines the SFCAndBranch section header, which adds no fields and only sets its header type, its
 * factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCAndBranch section header.
    /// </summary>
    public class SFCAndBranchHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCAndBranch;
        public override IFileHeader Create() { return new SFCAndBranchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
