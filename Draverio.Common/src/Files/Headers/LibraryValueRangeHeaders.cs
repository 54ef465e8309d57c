/*
 * Describes a LibraryValueRange header: three bytes followed by dwStart and dwCount, exchanged
 * after the base fields. It has no string pointers, so it keeps the base SetStrPtr.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LibraryValueRange section header.
    /// </summary>
    public class LibraryValueRangeHeader : FileHeaderBase
    {
        public byte bBaseType;
        public byte bBlock;
        public byte bShareMode;
        public int dwStart;
        public int dwCount;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LibraryValueRange;
        public override IFileHeader Create() { return new LibraryValueRangeHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The bytes come before the two ints, and FileHeaderFields sees them in exactly this
            // order.
            fields.Byte(ref bBaseType);
            fields.Byte(ref bBlock);
            fields.Byte(ref bShareMode);
            fields.Int(ref dwStart);
            fields.Int(ref dwCount);
        }
    }
}
