/*
 * Defines the expansion-unit analog input header as a version chain in which each subclass keeps
 * its parent's layout. Every subclass that adds fields overrides Exchange and calls the parent
 * first, so newer fields are appended after older ones. For a 2.3.16 header the order after the
 * base fields is bIsEnabled, bModeIndex, bSampleNumberIndex, wDigitRangeLow, wDigitRangeHigh,
 * dwSampleValue, dwIsUsedModeReg, dwModeReg.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ExpansionUnitAIParams section header.
    /// </summary>
    public class ExpansionUnitAIHeader : FileHeaderBase
    {
        public byte bIsEnabled;
        public byte bModeIndex;
        public byte bSampleNumberIndex;
        public ushort wDigitRangeLow;
        public ushort wDigitRangeHigh;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ExpansionUnitAIParams;
        public override IFileHeader Create() { return new ExpansionUnitAIHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The three bytes come before the two ushort range bounds, in declaration order.
            base.Exchange(fields);
            fields.Byte(ref bIsEnabled);
            fields.Byte(ref bModeIndex);
            fields.Byte(ref bSampleNumberIndex);
            fields.UShort(ref wDigitRangeLow);
            fields.UShort(ref wDigitRangeHigh);
        }
    }

    /// <summary>
    /// The ExpansionUnitAIParams section header of files from version 2.2.66 on.
    /// </summary>
    public class ExpansionUnitAIHeader_2_2_66 : ExpansionUnitAIHeader
    {
        /// <summary>
        /// Added from 2.2.66 on and exchanged after all the fields of the 0.0.0 layout.
        /// </summary>
        public int dwSampleValue;

        public override IFileHeader Create() { return new ExpansionUnitAIHeader_2_2_66(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 66); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // Calling the parent first keeps the 0.0.0 layout as a prefix, so this version only
            // appends dwSampleValue.
            base.Exchange(fields);
            fields.Int(ref dwSampleValue);
        }
    }

    /// <summary>
    /// The ExpansionUnitAIParams section header of files from version 2.3.14 on.
    /// </summary>
    public class ExpansionUnitAIHeader_2_3_14 : ExpansionUnitAIHeader_2_2_66
    {
        /// <summary>
        /// Adds no fields, so its layout matches 2.2.66; only the instance type and the reported
        /// version differ.
        /// </summary>
        public override IFileHeader Create() { return new ExpansionUnitAIHeader_2_3_14(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 14); }
    }

    /// <summary>
    /// The ExpansionUnitAIParams section header of files from version 2.3.16 on.
    /// </summary>
    public class ExpansionUnitAIHeader_2_3_16 : ExpansionUnitAIHeader_2_3_14
    {
        public int dwIsUsedModeReg;
        public int dwModeReg;

        public override IFileHeader Create() { return new ExpansionUnitAIHeader_2_3_16(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 16); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The 2.3.14 parent reuses the 2.2.66 Exchange, so these two ints come straight after
            // dwSampleValue.
            base.Exchange(fields);
            fields.Int(ref dwIsUsedModeReg);
            fields.Int(ref dwModeReg);
        }
    }
}
