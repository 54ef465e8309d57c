/*
 * Header for ValElemList sections: an item count, the int lpItems and one name pointer, which is
 * set through SetStrPtr id 0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValElemList section header.
    /// </summary>
    public class ValElemListHeader : FileHeaderBase
    {
        public int dwItemsCount;
        public int lpItems;
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValElemList;
        public override IFileHeader Create() { return new ValElemListHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Only id 0 is handled here; every other id goes to the base.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        /// <summary>
        /// The base fields are exchanged first, then dwItemsCount, lpItems and spName in that
        /// order.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwItemsCount);
            fields.Int(ref lpItems);
            fields.Int(ref spName);
        }
    }
}
