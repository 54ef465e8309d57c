/*
 * Describes the FilterParams section header: three byte settings followed by two ushort arrays,
 * exchanged in a fixed order after the base class's fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FilterParams section header.
    /// </summary>
    public class FilterHeader : FileHeaderBase
    {
        public byte bFilterModeIndex;
        public byte bFilterTimeIndex_Whole;
        public byte bHardwareEnabled;
        public ushort[] wFilterTimeIndics;
        public ushort[] wDivideFactorIndics;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.FilterParams;
        public override IFileHeader Create() { return new FilterHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bFilterModeIndex);
            fields.Byte(ref bFilterTimeIndex_Whole);
            fields.Byte(ref bHardwareEnabled);
            // Each array call passes a fixed count, 64 here and 16 on the next line, rather than
            // taking its length from the header's other fields.
            fields.UShorts(ref wFilterTimeIndics, 64);
            fields.UShorts(ref wDivideFactorIndics, 16);
        }
    }
}
