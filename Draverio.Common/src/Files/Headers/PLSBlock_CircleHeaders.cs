/*
 * Holds the PLSBlock_Circle section header: after the base header fields come two bytes and three
 * floats, passed to FileHeaderFields in one fixed order, with 0.0.0 as the lowest supported
 * version.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PLSBlock_Circle section header.
    /// </summary>
    public class PLSBlockCircleHeader : FileHeaderBase
    {
        public byte bEntityType;
        public byte bReverse;
        public float fCX;
        public float fCY;
        public float fR;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PLSBlock_Circle;
        public override IFileHeader Create() { return new PLSBlockCircleHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The base fields come first, so the order of these calls is the order of the values
            // that follow them.
            base.Exchange(fields);
            fields.Byte(ref bEntityType);
            fields.Byte(ref bReverse);
            fields.Float(ref fCX);
            fields.Float(ref fCY);
            fields.Float(ref fR);
        }
    }
}
