/*
 * Describes the HighCounterParams section header, which holds an item pointer and an item count.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HighCounterParams section header.
    /// </summary>
    public class HighCounterParamsHeader : FileHeaderBase
    {
        public int lpItems;
        public int dwItemsCount;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.HighCounterParams;
        public override IFileHeader Create() { return new HighCounterParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // Here the pointer is exchanged before the count, the reverse of the Folder header,
            // which exchanges dwItemsCount and then lpItems.
            base.Exchange(fields);
            fields.Int(ref lpItems);
            fields.Int(ref dwItemsCount);
        }
    }
}
