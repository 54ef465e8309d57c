/*
 * Describes an ECAMItem header holding three float values, a type byte, four flag bytes and four
 * string pointers. The string pointers can also be set by id through SetStrPtr.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ECAMItem section header.
    /// </summary>
    public class ECAMItemHeader : FileHeaderBase
    {
        public float fX;
        public float fY;
        public float fK;
        public byte bType;
        public byte bIsDX;
        public byte bIsDY;
        public byte bIsDK;
        public byte bIsDType;
        /// <summary>
        /// Each of the four string pointers starts at -1 and keeps it unless SetStrPtr or Exchange
        /// assigns a value.
        /// </summary>
        public int spDX = -1;
        public int spDY = -1;
        public int spDK = -1;
        public int spDType = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ECAMItem;
        public override IFileHeader Create() { return new ECAMItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spDX = sp; break;
                case 1: spDY = sp; break;
                case 2: spDK = sp; break;
                case 3: spDType = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The floats go first, then the five bytes, then the four string pointers, each group
            // in declaration order.
            base.Exchange(fields);
            fields.Float(ref fX);
            fields.Float(ref fY);
            fields.Float(ref fK);
            fields.Byte(ref bType);
            fields.Byte(ref bIsDX);
            fields.Byte(ref bIsDY);
            fields.Byte(ref bIsDK);
            fields.Byte(ref bIsDType);
            fields.Int(ref spDX);
            fields.Int(ref spDY);
            fields.Int(ref spDK);
            fields.Int(ref spDType);
        }
    }
}
