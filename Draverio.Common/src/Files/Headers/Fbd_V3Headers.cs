/*
 * Describes the Fbd_V3 section header for files of version 3.0.0 or later, which exchanges two
 * ints after the base class's fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Fbd_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class FbdHeader_V3 : FileHeaderBase
    {
        public int dwNetCount;
        public int lpNets;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Fbd_V3;
        public override IFileHeader Create() { return new FbdHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        /// <summary>
        /// Base fields go first, then dwNetCount and lpNets in that order, so the call order fixes
        /// where each value sits.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwNetCount);
            fields.Int(ref lpNets);
        }
    }
}
