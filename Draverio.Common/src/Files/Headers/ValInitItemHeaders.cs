/*
 * Header for ValInitItem sections: a one-byte bDataType plus name and value string pointers.
 * SetStrPtr fills the pointers by id, and Exchange passes all three on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValInitItem section header.
    /// </summary>
    public class ValInitItemHeader : FileHeaderBase
    {
        public byte bDataType;
        public int spName = -1;
        public int spValue = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValInitItem;
        public override IFileHeader Create() { return new ValInitItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spName and id 1 sets spValue. Ids from 2 on reach FileHeaderBase.SetStrPtr.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spValue = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        /// <summary>
        /// The byte comes first, right after the base fields, followed by the two int pointers.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bDataType);
            fields.Int(ref spName);
            fields.Int(ref spValue);
        }
    }
}
