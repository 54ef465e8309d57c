/*
 * Defines the PulseParams section header: after the base fields it exchanges an item count and
 * then lpItems, in that order, through FileHeaderFields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PulseParams section header.
    /// </summary>
    public class PulseParamsHeader : FileHeaderBase
    {
        public int dwItemsCount;
        public int lpItems;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PulseParams;
        public override IFileHeader Create() { return new PulseParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The count comes before lpItems, and swapping these calls would swap the two values
            // in the record.
            fields.Int(ref dwItemsCount);
            fields.Int(ref lpItems);
        }
    }
}
