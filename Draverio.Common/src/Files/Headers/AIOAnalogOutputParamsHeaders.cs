/*
 * Lays out the analog output parameter header as a chain of three classes, each adding two ints
 * after its parent's fields. The base passes three bytes and two ushorts after FileHeaderBase's
 * fields. The 2.3.17 class then adds the mode register pair, and the 3.11.3 class adds dwIsFixed
 * and dwSampleValue. Every Exchange calls its base first, so each older layout is a prefix of the
 * newer one.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The AIOAnalogOutputParams section header.
    /// </summary>
    public class AIOAnalogOutputParamsHeader : FileHeaderBase
    {
        public byte bIsEnabled;
        public byte bMode;
        public byte bTick;
        public ushort wDigit0;
        public ushort wDigit1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.AIOAnalogOutputParams;
        public override IFileHeader Create() { return new AIOAnalogOutputParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bIsEnabled);
            fields.Byte(ref bMode);
            fields.Byte(ref bTick);
            fields.UShort(ref wDigit0);
            fields.UShort(ref wDigit1);
        }
    }

    /// <summary>
    /// The AIOAnalogOutputParams section header of files from version 2.3.17 on.
    /// </summary>
    public class AIOAnalogOutputParamsHeader_2_3_17 : AIOAnalogOutputParamsHeader
    {
        public int dwIsUsedModeReg;
        public int dwModeReg;

        /// <summary>
        /// Because Create returns this subclass, a header made through Create carries the two extra
        /// ints.
        /// </summary>
        public override IFileHeader Create() { return new AIOAnalogOutputParamsHeader_2_3_17(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 17); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwIsUsedModeReg);
            fields.Int(ref dwModeReg);
        }
    }

    /// <summary>
    /// The AIOAnalogOutputParams section header of files from version 3.11.3 on.
    /// </summary>
    public class AIOAnalogOutputParamsHeader_V3_11_3 : AIOAnalogOutputParamsHeader_2_3_17
    {
        public int dwIsFixed;
        public int dwSampleValue;

        public override IFileHeader Create() { return new AIOAnalogOutputParamsHeader_V3_11_3(); }
        /// <summary>
        /// By FileVersion.CompareTo, 3.11.3 is newer than 2.3.17, because main 3 is greater than 2
        /// and that decides before sub or modify are compared.
        /// </summary>
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 11, 3); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwIsFixed);
            fields.Int(ref dwSampleValue);
        }
    }
}
