/*
 * Defines the Sfc_V3 section header for files from 3.0.0 on, exchanging two ints, two bytes and
 * two ints after the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Sfc_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class SfcHeader_V3 : FileHeaderBase
    {
        public int dwWidth;
        public int dwHeight;
        public byte bCommentVisible;
        public byte bAutoActiveStart;
        public int dwCount;
        public int lpUnits;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Sfc_V3;
        public override IFileHeader Create() { return new SfcHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        /// <summary>
        /// The two byte flags sit between dwHeight and dwCount, so their place in this sequence
        /// must be kept when fields are added.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwWidth);
            fields.Int(ref dwHeight);
            fields.Byte(ref bCommentVisible);
            fields.Byte(ref bAutoActiveStart);
            fields.Int(ref dwCount);
            fields.Int(ref lpUnits);
        }
    }
}
