namespace Draverio.Common.Files
{
    /// <summary>
    /// The ComParams section header.
    /// </summary>
    public class CommunicationParamsHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ComParams;
        public override IFileHeader Create() { return new CommunicationParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }

    /// <summary>
    /// The ComParams section header of files from version 2.3.6 on.
    /// </summary>
    public class CommParamsHeader_Version_2_3_6 : CommunicationParamsHeader
    {
        public override IFileHeader Create() { return new CommParamsHeader_Version_2_3_6(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 6); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.0 on.
    /// </summary>
    public class PLCCommParamsHeader_V3 : CommParamsHeader_Version_2_3_6
    {
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.12 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_12 : PLCCommParamsHeader_V3
    {
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_12(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 12); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.22 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_22 : PLCCommParamsHeader_V3_0_12
    {
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_22(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 22); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.54 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_54 : PLCCommParamsHeader_V3_0_22
    {
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_54(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 54); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.60 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_60 : PLCCommParamsHeader_V3_0_54
    {
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_60(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 60); }
    }
}
