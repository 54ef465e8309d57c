/*
 * Describes a LibraryFunc header of six ints exchanged after the base fields: dwCID, a return
 * pointer, an argument count and pointer, and two string pointers. SetStrPtr sets spName for id 0
 * and spComment for id 1, and passes any other id to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LibraryFunc section header.
    /// </summary>
    public class LibraryFuncHeader : FileHeaderBase
    {
        public int dwCID;
        public int lpReturn;
        public int dwArgsCount;
        public int lpArgs;
        /// <summary>
        /// Starts at -1, as spComment does, until SetStrPtr or Exchange sets it.
        /// </summary>
        public int spName = -1;
        public int spComment = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LibraryFunc;
        public override IFileHeader Create() { return new LibraryFuncHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spComment = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwCID);
            fields.Int(ref lpReturn);
            fields.Int(ref dwArgsCount);
            fields.Int(ref lpArgs);
            fields.Int(ref spName);
            fields.Int(ref spComment);
        }
    }
}
