namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCOrBranch section header.
    /// </summary>
    public class SFCOrBranchHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCOrBranch;
        public override IFileHeader Create() { return new SFCOrBranchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The SFCOrBranch section header of files from version 2.3.2 on.
    /// </summary>
    public class SFCOrBranchHeader_Version_2_3_2 : SFCOrBranchHeader
    {
        public override IFileHeader Create() { return new SFCOrBranchHeader_Version_2_3_2(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 2); }
    }
}
