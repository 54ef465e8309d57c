/*
 * Header for WordBitInfo sections with a one-byte bIndex and a comment string pointer.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The WordBitInfo section header.
    /// </summary>
    public class WordBitInfoHeader : FileHeaderBase
    {
        public byte bIndex;
        public int spComment = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.WordBitInfo;
        public override IFileHeader Create() { return new WordBitInfoHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spComment; any other id is passed to the base.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spComment = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        /// <summary>
        /// bIndex is exchanged as a byte right after the base fields, followed by spComment as an
        /// int.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bIndex);
            fields.Int(ref spComment);
        }
    }
}
