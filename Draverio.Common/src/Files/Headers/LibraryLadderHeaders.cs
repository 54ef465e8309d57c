/*
 * Describes a LibraryLadder header of fourteen ints exchanged after the base fields: dwIsMain,
 * address and occupied pairs for init and data, count and pointer pairs for init thumb infos,
 * thumb infos and arguments, and three string pointers. SetStrPtr maps ids 0, 1 and 2 to spName,
 * spPath and spComment and hands other ids to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LibraryLadder section header.
    /// </summary>
    public class LibraryLadderHeader : FileHeaderBase
    {
        /// <summary>
        /// dwIsMain is exchanged through Int like the fields around it, not as a byte.
        /// </summary>
        public int dwIsMain;
        public int dwInitAddress;
        public int dwInitOccupied;
        public int dwDataAddress;
        public int dwDataOccupied;
        public int dwInitThumbInfosCount;
        public int lpInitThumbInfos;
        public int dwThumbInfosCount;
        public int lpThumbInfos;
        public int dwArgsCount;
        public int lpArgs;
        public int spName = -1;
        public int spPath = -1;
        public int spComment = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LibraryLadder;
        public override IFileHeader Create() { return new LibraryLadderHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spPath = sp; break;
                case 2: spComment = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwIsMain);
            fields.Int(ref dwInitAddress);
            fields.Int(ref dwInitOccupied);
            fields.Int(ref dwDataAddress);
            fields.Int(ref dwDataOccupied);
            fields.Int(ref dwInitThumbInfosCount);
            fields.Int(ref lpInitThumbInfos);
            fields.Int(ref dwThumbInfosCount);
            fields.Int(ref lpThumbInfos);
            fields.Int(ref dwArgsCount);
            fields.Int(ref lpArgs);
            // The three string pointers come last and in the same order as their SetStrPtr ids, so
            // id 1 lands on the second of them, spPath.
            fields.Int(ref spName);
            fields.Int(ref spPath);
            fields.Int(ref spComment);
        }
    }
}
