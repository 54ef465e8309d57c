/*
 * Describes the Library header. After the base fields it exchanges sixteen ints: dwDeviceType,
 * counts paired with pointers for relies, lads, function blocks and ranges, two sizes, four string
 * pointers and lpMemory. SetStrPtr maps ids 0 to 3 to the name, namespace, comment and filename
 * pointers. SetFreePtr is a second setter that only handles the memory pointer.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Library section header.
    /// </summary>
    public class LibraryHeader : FileHeaderBase
    {
        public int dwDeviceType;
        public int dwReliesCount;
        public int lpRelies;
        public int dwLadsCount;
        public int lpLads;
        public int dwFbksCount;
        public int lpFbks;
        public int dwRangesCount;
        public int lpRanges;
        public int dwMemorySize;
        public int dwFuncBlockOFileSize;
        public int spName = -1;
        public int spNamespace = -1;
        public int spComment = -1;
        public int spFilename = -1;
        public int lpMemory;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Library;
        public override IFileHeader Create() { return new LibraryHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spNamespace = sp; break;
                case 2: spComment = sp; break;
                case 3: spFilename = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        /// <summary>
        /// Only id 0 is handled, and it sets lpMemory. Every other id is ignored and, unlike in
        /// SetStrPtr, is not passed to the base class.
        /// </summary>
        public override void SetFreePtr(int id, int lp)
        {
            if (id == 0) lpMemory = lp;
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwDeviceType);
            fields.Int(ref dwReliesCount);
            fields.Int(ref lpRelies);
            fields.Int(ref dwLadsCount);
            fields.Int(ref lpLads);
            fields.Int(ref dwFbksCount);
            fields.Int(ref lpFbks);
            fields.Int(ref dwRangesCount);
            fields.Int(ref lpRanges);
            fields.Int(ref dwMemorySize);
            fields.Int(ref dwFuncBlockOFileSize);
            fields.Int(ref spName);
            fields.Int(ref spNamespace);
            fields.Int(ref spComment);
            fields.Int(ref spFilename);
            // lpMemory is exchanged last, after the four string pointers, so a pointer set through
            // SetFreePtr lands in the final int of the layout.
            fields.Int(ref lpMemory);
        }
    }
}
