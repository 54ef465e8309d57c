namespace Draverio.Common.Files
{
    /// <summary>
    /// The NetParams section header.
    /// </summary>
    public class NetParamsHeader : FileHeaderBase
    {
        /// <summary>
        /// The network arguments in their stored order, LocalIP to DNSTimeout.
        /// </summary>
        public int[] dwArgs;
        public const int ArgCount = 22;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.NetParams;
        public override IFileHeader Create() { return new NetParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Ints(ref dwArgs, ArgCount);
        }
    }

    /// <summary>
    /// The NetParams section header of files from version 3.0.0 on.
    /// </summary>
    public class EthernetParamsHeader_V3 : NetParamsHeader
    {
        public override IFileHeader Create() { return new EthernetParamsHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }

    /// <summary>
    /// The NetParams section header of files from version 3.0.24 on.
    /// </summary>
    public class EthernetParamsHeader_V3_0_24 : EthernetParamsHeader_V3
    {
        public override IFileHeader Create() { return new EthernetParamsHeader_V3_0_24(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 24); }
    }

    /// <summary>
    /// The NetParams section header of files from version 3.14.2 on.
    /// </summary>
    public class EthernetParamsHeader_V3_14_2 : EthernetParamsHeader_V3_0_24
    {
        public override IFileHeader Create() { return new EthernetParamsHeader_V3_14_2(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 14, 2); }
    }

    /// <summary>
    /// The NetParams section header of files from version 3.18.0 on.
    /// </summary>
    public class EthernetParamsHeader_V3_18_0 : EthernetParamsHeader_V3_14_2
    {
        public override IFileHeader Create() { return new EthernetParamsHeader_V3_18_0(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 18, 0); }
    }
}
