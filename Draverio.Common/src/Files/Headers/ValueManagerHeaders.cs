/*
 * Header for ValueManager sections holding two int pointers and two counts.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValueManager section header.
    /// </summary>
    public class ValueManagerHeader : FileHeaderBase
    {
        public int lpValue;
        public int lpLocal;
        public int dwValueCount;
        public int dwLocalCount;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValueManager;
        public override IFileHeader Create() { return new ValueManagerHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// The exchange order does not pair each pointer with its count: both lp fields come first
        /// (lpValue, lpLocal), then both counts (dwValueCount, dwLocalCount), all after the base
        /// fields.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpValue);
            fields.Int(ref lpLocal);
            fields.Int(ref dwValueCount);
            fields.Int(ref dwLocalCount);
        }
    }
}
