/*
 * Describes the FolderItem section header: two bytes and one string pointer, exchanged after the
 * base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FolderItem section header.
    /// </summary>
    public class FolderItemHeader : FileHeaderBase
    {
        public byte bType;
        public byte bFlag;
        /// <summary>
        /// Starts at -1 and keeps that value until a pointer is set by SetStrPtr or Exchange.
        /// </summary>
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.FolderItem;
        public override IFileHeader Create() { return new FolderItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 names spName; any other id is passed on to FileHeaderBase.SetStrPtr.
        /// </summary>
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
            fields.Byte(ref bType);
            fields.Byte(ref bFlag);
            fields.Int(ref spName);
        }
    }
}
