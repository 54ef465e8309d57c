/*
 * Describes a MonitorTable header with an item count, an item pointer and a name string pointer,
 * all ints exchanged in that order after the base fields. SetStrPtr maps id 0 to spName and
 * forwards other ids to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The MonitorTable section header.
    /// </summary>
    public class MonitorTableHeader : FileHeaderBase
    {
        public int dwItemCount;
        public int lpItem;
        /// <summary>
        /// Starts at -1 until SetStrPtr or Exchange sets it.
        /// </summary>
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.MonitorTable;
        public override IFileHeader Create() { return new MonitorTableHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwItemCount);
            fields.Int(ref lpItem);
            fields.Int(ref spName);
        }
    }
}
