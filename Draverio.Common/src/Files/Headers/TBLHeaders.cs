/*
 * Defines the TBL section header, exchanging a byte mode, an item count and lpItem in that order
 * after the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TBL section header.
    /// </summary>
    public class TBLHeader : FileHeaderBase
    {
        public byte bMode;
        public int dwItemCount;
        public int lpItem;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.TBL;
        public override IFileHeader Create() { return new TBLHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // bMode goes through Byte, unlike the two ints after it.
            fields.Byte(ref bMode);
            fields.Int(ref dwItemCount);
            fields.Int(ref lpItem);
        }
    }
}
