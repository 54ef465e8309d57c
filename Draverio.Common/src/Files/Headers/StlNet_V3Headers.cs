/*
 * Defines the StlNet_V3 section header for files from 3.0.0 on, which exchanges three ints after
 * the base fields: dwLastProgType, a count and lpUnits, in that order.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The StlNet_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class StlNetHeader_V3 : FileHeaderBase
    {
        public int dwLastProgType;
        public int dwCount;
        public int lpUnits;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.StlNet_V3;
        public override IFileHeader Create() { return new StlNetHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        /// <summary>
        /// Fields are matched only by the order of these calls.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwLastProgType);
            fields.Int(ref dwCount);
            fields.Int(ref lpUnits);
        }
    }
}
