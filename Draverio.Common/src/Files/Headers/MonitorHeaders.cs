/*
 * Describes a Monitor header that, after the base fields, exchanges a table count and a table
 * pointer as two ints. It has no string pointers and keeps the base SetStrPtr.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Monitor section header.
    /// </summary>
    public class MonitorHeader : FileHeaderBase
    {
        public int dwTableCount;
        public int lpTable;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Monitor;
        public override IFileHeader Create() { return new MonitorHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwTableCount);
            fields.Int(ref lpTable);
        }
    }
}
