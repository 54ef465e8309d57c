/*
 * Describes a LibraryLadderArgument header: three bytes, bId, bDataType and bAccess, then one
 * string pointer, all exchanged after the base fields. SetStrPtr accepts only id 0, which sets
 * spName, and any other id goes to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LibraryLadderArgument section header.
    /// </summary>
    public class LibraryLadderArgumentHeader : FileHeaderBase
    {
        public byte bId;
        public byte bDataType;
        public byte bAccess;
        /// <summary>
        /// Starts at -1 and keeps that value until SetStrPtr with id 0, or Exchange, assigns it.
        /// </summary>
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LibraryLadderArgument;
        public override IFileHeader Create() { return new LibraryLadderArgumentHeader(); }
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
            fields.Byte(ref bId);
            fields.Byte(ref bDataType);
            fields.Byte(ref bAccess);
            fields.Int(ref spName);
        }
    }
}
