namespace Draverio.Common.Files
{
    /// <summary>
    /// The EPIDItem section header.
    /// </summary>
    public class EPIDItemHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.EPIDItem;
        public override IFileHeader Create() { return new EPIDItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The EPIDItem section header of files from version 2.3.15 on.
    /// </summary>
    public class EPIDItemHeader_Version_2_3_15 : EPIDItemHeader
    {
        public override IFileHeader Create() { return new EPIDItemHeader_Version_2_3_15(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 15); }
    }

    /// <summary>
    /// The EPIDItem section header of files from version 2.3.22 on.
    /// </summary>
    public class EPIDItemHeader_2_3_22 : EPIDItemHeader_Version_2_3_15
    {
        public override IFileHeader Create() { return new EPIDItemHeader_2_3_22(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 22); }
    }

    /// <summary>
    /// The EPIDItem section header of files from version 3.2.1 on.
    /// </summary>
    public class EPIDItemHeader_V3_2_1 : EPIDItemHeader_2_3_22
    {
        public override IFileHeader Create() { return new EPIDItemHeader_V3_2_1(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 2, 1); }
    }
}
