namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCOrMerge section header.
    /// </summary>
    public class SFCOrMergeHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCOrMerge;
        public override IFileHeader Create() { return new SFCOrMergeHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The SFCOrMerge section header of files from version 2.3.2 on.
    /// </summary>
    public class SFCOrMergeHeader_Version_2_3_2 : SFCOrMergeHeader
    {
        public override IFileHeader Create() { return new SFCOrMergeHeader_Version_2_3_2(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 2); }
    }
}
