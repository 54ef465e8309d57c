/*
 * Describes an FbdArg_V3 header, from version 3.0.0 on, with two bytes and one int. The int can
 * also be set by id through SetStrPtr.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FbdArg_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class FbdArgHeader_V3 : FileHeaderBase
    {
        public byte bY;
        public byte bConversion;
        public int lpText;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.FbdArg_V3;
        public override IFileHeader Create() { return new FbdArgHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                // Id 0 sets lpText, the only field reachable by id here. Unlike the sp fields of
                // other headers, lpText starts at 0 rather than -1.
                case 0: lpText = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The order after the base fields is bY, bConversion, lpText.
            base.Exchange(fields);
            fields.Byte(ref bY);
            fields.Byte(ref bConversion);
            fields.Int(ref lpText);
        }
    }
}
