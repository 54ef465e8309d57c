/*
 * Holds the PLSBlock_Arch section header. After the base header fields it adds two bytes and five
 * floats, which Exchange hands to FileHeaderFields by reference in one fixed order. Its lowest
 * supported version is 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PLSBlock_Arch section header.
    /// </summary>
    public class PLSBlockArchHeader : FileHeaderBase
    {
        public byte bEntityType;
        public byte bReverse;
        public float fCX;
        public float fCY;
        public float fR;
        public float fA0;
        public float fA1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PLSBlock_Arch;
        public override IFileHeader Create() { return new PLSBlockArchHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The base fields are handled first, and the seven calls below follow in this order,
            // so moving one of them changes which value lands in which field.
            base.Exchange(fields);
            fields.Byte(ref bEntityType);
            fields.Byte(ref bReverse);
            fields.Float(ref fCX);
            fields.Float(ref fCY);
            fields.Float(ref fR);
            fields.Float(ref fA0);
            fields.Float(ref fA1);
        }
    }
}
