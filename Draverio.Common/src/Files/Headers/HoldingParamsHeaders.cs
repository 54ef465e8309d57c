/*
 * Describes the HoldingParams section header and its version 3.0.0 form. HoldingSectionHeader
 * exchanges six start and length pairs as shorts, for the M, D, S, CV, CV32 low and CV32 high
 * ranges, and then the bNotClear byte. HoldParamsHeader_V3 calls that first and then appends dwC0
 * and dwNC as ints.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HoldingParams section header.
    /// </summary>
    public class HoldingSectionHeader : FileHeaderBase
    {
        public short wMStart;
        public short wMLength;
        public short wDStart;
        public short wDLength;
        public short wSStart;
        public short wSLength;
        public short wCVStart;
        public short wCVLength;
        public short wCV32LowStart;
        public short wCV32LowLength;
        public short wCV32HighStart;
        public short wCV32HighLength;
        public byte bNotClear;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.HoldingParams;
        public override IFileHeader Create() { return new HoldingSectionHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // Each Start is immediately followed by its Length, which gives twelve shorts and then
            // one byte after the base fields.
            base.Exchange(fields);
            fields.Short(ref wMStart);
            fields.Short(ref wMLength);
            fields.Short(ref wDStart);
            fields.Short(ref wDLength);
            fields.Short(ref wSStart);
            fields.Short(ref wSLength);
            fields.Short(ref wCVStart);
            fields.Short(ref wCVLength);
            fields.Short(ref wCV32LowStart);
            fields.Short(ref wCV32LowLength);
            fields.Short(ref wCV32HighStart);
            fields.Short(ref wCV32HighLength);
            fields.Byte(ref bNotClear);
        }
    }

    /// <summary>
    /// The HoldingParams section header of files from version 3.0.0 on.
    /// </summary>
    public class HoldParamsHeader_V3 : HoldingSectionHeader
    {
        public int dwC0;
        public int dwNC;

        /// <summary>
        /// HoldParamsHeader_V3 keeps the HoldingParams header type; it differs only in the two
        /// extra ints, the version it reports and the type Create returns.
        /// </summary>
        public override IFileHeader Create() { return new HoldParamsHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwC0);
            fields.Int(ref dwNC);
        }
    }
}
