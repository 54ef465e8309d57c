/*
 * Describes a LibraryFuncArgument header: three bytes and two string pointers exchanged after the
 * base fields. SetStrPtr maps id 0 to spCName and id 1 to spCType and passes any other id to
 * FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LibraryFuncArgument section header.
    /// </summary>
    public class LibraryFuncArgHeader : FileHeaderBase
    {
        public byte bDataType;
        public byte bAccess;
        public byte bPtrCount;
        /// <summary>
        /// Both string pointers start at -1 and keep that value until SetStrPtr or Exchange sets
        /// them.
        /// </summary>
        public int spCName = -1;
        public int spCType = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LibraryFuncArgument;
        public override IFileHeader Create() { return new LibraryFuncArgHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spCName = sp; break;
                case 1: spCType = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The three single bytes come before the two ints. Keep this order, because it is the
            // order in which FileHeaderFields receives them.
            fields.Byte(ref bDataType);
            fields.Byte(ref bAccess);
            fields.Byte(ref bPtrCount);
            fields.Int(ref spCName);
            fields.Int(ref spCType);
        }
    }
}
