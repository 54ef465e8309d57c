/*
 * Describes a LibraryLadderThumbInfo header: three bytes, then dwDataOffset and one string pointer
 * as ints, all exchanged after the base fields. SetStrPtr handles only id 0, which sets
 * spTargetName, and forwards other ids to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LibraryLadderThumbInfo section header.
    /// </summary>
    public class LibraryLadderThumbInfoHeader : FileHeaderBase
    {
        public byte bEnum;
        public byte bBase;
        public byte bBlock;
        public int dwDataOffset;
        public int spTargetName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LibraryLadderThumbInfo;
        public override IFileHeader Create() { return new LibraryLadderThumbInfoHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spTargetName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The bytes bEnum, bBase and bBlock come before the ints. Changing this order changes
            // the layout that FileHeaderFields walks through.
            fields.Byte(ref bEnum);
            fields.Byte(ref bBase);
            fields.Byte(ref bBlock);
            fields.Int(ref dwDataOffset);
            fields.Int(ref spTargetName);
        }
    }
}
