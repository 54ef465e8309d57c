/*
 * Holds the CAM section header and its 2.3.19 form: an item count and an lp int, then three string
 * slots, with 2.3.19 appending dwRefMode after them. SetStrPtr maps slot ids 0, 1 and 2 to
 * spNumStore, spMaxTarget and spRefAddr, and it hands any other id to FileHeaderBase. Exchange
 * passes the same fields in declaration order after the base's fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CAM section header.
    /// </summary>
    public class CAMHeader : FileHeaderBase
    {
        public int dwItemCount;
        public int lpItem;
        /// <summary>
        /// The three string slots start at -1, and SetStrPtr or Exchange replaces them.
        /// </summary>
        public int spNumStore = -1;
        public int spMaxTarget = -1;
        public int spRefAddr = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CAM;
        public override IFileHeader Create() { return new CAMHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spNumStore = sp; break;
                case 1: spMaxTarget = sp; break;
                case 2: spRefAddr = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwItemCount);
            fields.Int(ref lpItem);
            fields.Int(ref spNumStore);
            fields.Int(ref spMaxTarget);
            fields.Int(ref spRefAddr);
        }
    }

    /// <summary>
    /// The CAM section header of files from version 2.3.19 on.
    /// </summary>
    public class CAMHeader_2_3_19 : CAMHeader
    {
        public int dwRefMode;

        public override IFileHeader Create() { return new CAMHeader_2_3_19(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 19); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // Runs first so that dwRefMode lands after spRefAddr, which keeps the pre-2.3.19
            // layout as its prefix.
            base.Exchange(fields);
            fields.Int(ref dwRefMode);
        }
    }
}
