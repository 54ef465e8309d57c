namespace Draverio.Common.Files
{
    /// <summary>
    /// The CANCommParams section header of files from version 3.0.10 on.
    /// </summary>
    public class CANCommParamsHeader_V3_0_10 : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.CANCommParams;
        public override IFileHeader Create() { return new CANCommParamsHeader_V3_0_10(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 10); }
    }

    /// <summary>
    /// The CANCommParams section header of files from version 3.0.60 on.
    /// </summary>
    public class CANCommParamsHeader_V3_0_60 : CANCommParamsHeader_V3_0_10
    {
        public override IFileHeader Create() { return new CANCommParamsHeader_V3_0_60(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 60); }
    }
}
