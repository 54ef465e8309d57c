/*
 * Defines the expansion-unit analog output header in three versions, each appending fields after
 * its parent's through an Exchange override that calls the parent first. Unlike the analog input
 * header, the base layout has no sample-number byte. dwSampleValue appears only from 3.11.3, after
 * the mode-register fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ExpansionUnitAOParams section header.
    /// </summary>
    public class ExpansionUnitAOHeader : FileHeaderBase
    {
        public byte bIsEnabled;
        public byte bModeIndex;
        public ushort wDigitRangeLow;
        public ushort wDigitRangeHigh;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ExpansionUnitAOParams;
        public override IFileHeader Create() { return new ExpansionUnitAOHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The two bytes come before the two ushort range bounds.
            base.Exchange(fields);
            fields.Byte(ref bIsEnabled);
            fields.Byte(ref bModeIndex);
            fields.UShort(ref wDigitRangeLow);
            fields.UShort(ref wDigitRangeHigh);
        }
    }

    /// <summary>
    /// The ExpansionUnitAOParams section header of files from version 2.3.16 on.
    /// </summary>
    public class ExpansionUnitAOHeader_2_3_16 : ExpansionUnitAOHeader
    {
        /// <summary>
        /// Added from 2.3.16 on and exchanged right after wDigitRangeHigh.
        /// </summary>
        public int dwIsUsedModeReg;
        public int dwModeReg;

        public override IFileHeader Create() { return new ExpansionUnitAOHeader_2_3_16(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 16); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwIsUsedModeReg);
            fields.Int(ref dwModeReg);
        }
    }

    /// <summary>
    /// The ExpansionUnitAOParams section header of files from version 3.11.3 on.
    /// </summary>
    public class ExpansionUnitAOHeader_V3_11_3 : ExpansionUnitAOHeader_2_3_16
    {
        /// <summary>
        /// Added from 3.11.3 on. After the base fields, the full order becomes bIsEnabled,
        /// bModeIndex, wDigitRangeLow, wDigitRangeHigh, dwIsUsedModeReg, dwModeReg, dwIsFixed,
        /// dwSampleValue.
        /// </summary>
        public int dwIsFixed;
        public int dwSampleValue;

        public override IFileHeader Create() { return new ExpansionUnitAOHeader_V3_11_3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 11, 3); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The parent goes first, so dwIsFixed and dwSampleValue follow dwModeReg.
            base.Exchange(fields);
            fields.Int(ref dwIsFixed);
            fields.Int(ref dwSampleValue);
        }
    }
}
