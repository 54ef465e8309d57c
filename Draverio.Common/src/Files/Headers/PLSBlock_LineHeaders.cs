/*
 * Holds the PLSBlock_Line section header: after the base header fields come three bytes and four
 * floats, passed to FileHeaderFields by reference in one fixed order, with 0.0.0 as the lowest
 * supported version.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PLSBlock_Line section header.
    /// </summary>
    public class PLSBlockLineHeader : FileHeaderBase
    {
        public byte bEntityType;
        public byte bReverse;
        public byte bIsReal;
        public float fX0;
        public float fY0;
        public float fX1;
        public float fY1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PLSBlock_Line;
        public override IFileHeader Create() { return new PLSBlockLineHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // After the base fields, the three bytes come before the four floats; swapping two
            // calls swaps the values the two fields receive.
            base.Exchange(fields);
            fields.Byte(ref bEntityType);
            fields.Byte(ref bReverse);
            fields.Byte(ref bIsReal);
            fields.Float(ref fX0);
            fields.Float(ref fY0);
            fields.Float(ref fX1);
            fields.Float(ref fY1);
        }
    }
}
