namespace Draverio.Common.Files
{
    /// <summary>
    /// The ExpansionParams section header.
    /// </summary>
    public class ExpansionHeader : FileHeaderBase
    {
        public byte bIsUsed;
        public byte bAutoDistriCANNodes;
        public int dwUnitCount;
        public int lpUnits;
        public int dwPluginCount;
        public int lpPlugins;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ExpansionParams;
        public override IFileHeader Create() { return new ExpansionHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bIsUsed);
            fields.Byte(ref bAutoDistriCANNodes);
            fields.Int(ref dwUnitCount);
            fields.Int(ref lpUnits);
            fields.Int(ref dwPluginCount);
            fields.Int(ref lpPlugins);
        }
    }

    /// <summary>
    /// The ExpansionParams section header of files from version 2.2.38 on.
    /// </summary>
    public class ExpansionHeader_Version_2_2_38 : ExpansionHeader
    {
        public override IFileHeader Create() { return new ExpansionHeader_Version_2_2_38(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 38); }
    }

    /// <summary>
    /// The ExpansionParams section header of files from version 3.0.24 on.
    /// </summary>
    public class ExpansionHeader_V3_0_24 : ExpansionHeader_Version_2_2_38
    {
        public override IFileHeader Create() { return new ExpansionHeader_V3_0_24(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 24); }
    }

    /// <summary>
    /// The ExpansionParams section header of files from version 3.6.0 on.
    /// </summary>
    public class ExpansionHeader_V3_6_0 : ExpansionHeader_V3_0_24
    {
        public override IFileHeader Create() { return new ExpansionHeader_V3_6_0(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 6, 0); }
    }
}
