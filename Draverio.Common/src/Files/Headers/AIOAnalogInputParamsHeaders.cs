/*
 * Lays out the analog input parameter header in two forms. The base class passes three bytes, two
 * ushorts and an int to FileHeaderFields after FileHeaderBase's fields. The 2.3.17 subclass
 * appends two ints after all of those by calling the base Exchange first. Both report the same
 * section type and differ only in Create and in the version MinorSupportedVersion returns.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The AIOAnalogInputParams section header.
    /// </summary>
    public class AIOAnalogInputParamsHeader : FileHeaderBase
    {
        public byte bIsEnabled;
        public byte bMode;
        public byte bTick;
        public ushort wDigit0;
        public ushort wDigit1;
        public int dwDOffset;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.AIOAnalogInputParams;
        public override IFileHeader Create() { return new AIOAnalogInputParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bIsEnabled);
            fields.Byte(ref bMode);
            fields.Byte(ref bTick);
            fields.UShort(ref wDigit0);
            fields.UShort(ref wDigit1);
            fields.Int(ref dwDOffset);
        }
    }

    /// <summary>
    /// The AIOAnalogInputParams section header of files from version 2.3.17 on.
    /// </summary>
    public class AIOAnalogInputParamsHeader_2_3_17 : AIOAnalogInputParamsHeader
    {
        public int dwIsUsedModeReg;
        public int dwModeReg;

        public override IFileHeader Create() { return new AIOAnalogInputParamsHeader_2_3_17(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 17); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // This call must come before the two new ints so that the older layout stays a prefix
            // of this one.
            base.Exchange(fields);
            fields.Int(ref dwIsUsedModeReg);
            fields.Int(ref dwModeReg);
        }
    }
}
