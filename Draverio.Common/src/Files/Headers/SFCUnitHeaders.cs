namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCUnit section header.
    /// </summary>
    public class SFCUnitHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCUnit;
        public override IFileHeader Create() { return new SFCUnitHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The SFCUnit section header of files from version 2.2.59 on.
    /// </summary>
    public class SFCUnitHeader_Version_2_2_59 : SFCUnitHeader
    {
        public override IFileHeader Create() { return new SFCUnitHeader_Version_2_2_59(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 59); }
    }

    /// <summary>
    /// The SFCUnit section header of files from version 2.3.2 on.
    /// </summary>
    public class SFCUnitHeader_Version_2_3_2 : SFCUnitHeader_Version_2_2_59
    {
        public override IFileHeader Create() { return new SFCUnitHeader_Version_2_3_2(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 2); }
    }

    /// <summary>
    /// The SFCUnit section header of files from version 2.3.4 on.
    /// </summary>
    public class SFCUnitHeader_Version_2_3_4 : SFCUnitHeader_Version_2_3_2
    {
        public override IFileHeader Create() { return new SFCUnitHeader_Version_2_3_4(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 4); }
    }
}
