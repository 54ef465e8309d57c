/*
 * Defines the SDOModbus section header: four ints, then two string-slot fields, exchanged in
 * declaration order after the base fields. SetStrPtr lets a caller fill the two slot fields by
 * numeric id.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SDOModbus section header.
    /// </summary>
    public class SDOModbusHeader : FileHeaderBase
    {
        public int dwKeyId;
        public int dwUsePassword;
        public int dwItemCount;
        public int lpItem;
        /// <summary>
        /// Both slot fields start at -1 rather than 0, so a slot never set through SetStrPtr or
        /// Exchange keeps -1.
        /// </summary>
        public int spName = -1;
        public int spPassword = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.SDOModbus;
        public override IFileHeader Create() { return new SDOModbusHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spName and id 1 sets spPassword; any other id goes to the base class.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spPassword = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwKeyId);
            fields.Int(ref dwUsePassword);
            fields.Int(ref dwItemCount);
            fields.Int(ref lpItem);
            fields.Int(ref spName);
            fields.Int(ref spPassword);
        }
    }
}
