/*
 * Describes a LibraryFuncBlock header: a function count and a pointer, followed by five string
 * pointers, all exchanged as ints after the base fields. SetStrPtr maps ids 0 to 4 onto the five
 * string pointers in the same order Exchange passes them, so id 3 sets spCallmEntryName and id 5
 * goes to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LibraryFuncBlock section header.
    /// </summary>
    public class LibraryFuncBlockHeader : FileHeaderBase
    {
        public int dwFuncsCount;
        public int lpFuncs;
        public int spName = -1;
        public int spPath = -1;
        public int spComment = -1;
        public int spCallmEntryName = -1;
        public int spCallm8EntryName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LibraryFuncBlock;
        public override IFileHeader Create() { return new LibraryFuncBlockHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spPath = sp; break;
                case 2: spComment = sp; break;
                case 3: spCallmEntryName = sp; break;
                case 4: spCallm8EntryName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The order matters here: count, then pointer, then the string pointers, matching the
            // id order in SetStrPtr.
            fields.Int(ref dwFuncsCount);
            fields.Int(ref lpFuncs);
            fields.Int(ref spName);
            fields.Int(ref spPath);
            fields.Int(ref spComment);
            fields.Int(ref spCallmEntryName);
            fields.Int(ref spCallm8EntryName);
        }
    }
}
