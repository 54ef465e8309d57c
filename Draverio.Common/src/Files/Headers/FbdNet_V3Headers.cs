/*
 * Describes an FbdNet_V3 header, from version 3.0.0 on, made of four int fields: a width, a
 * height, a count and a units field.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FbdNet_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class FbdNetHeader_V3 : FileHeaderBase
    {
        public int dwWidth;
        public int dwHeight;
        public int dwCount;
        public int lpUnits;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.FbdNet_V3;
        public override IFileHeader Create() { return new FbdNetHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // Exchanged in declaration order after the base fields: dwWidth, dwHeight, dwCount,
            // lpUnits.
            base.Exchange(fields);
            fields.Int(ref dwWidth);
            fields.Int(ref dwHeight);
            fields.Int(ref dwCount);
            fields.Int(ref lpUnits);
        }
    }
}
