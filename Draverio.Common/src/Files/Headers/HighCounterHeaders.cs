/*
 * Describes the HighCounter section header: an enable flag and a cycle minimum and maximum, stored
 * as three ints. InternalClockHeader derives from it and so exchanges the same fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HighCounter section header.
    /// </summary>
    public class HighCounterHeader : FileHeaderBase
    {
        public int dwEnableCycle;
        public int dwCycleMininum;
        public int dwCycleMaxinum;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.HighCounter;
        public override IFileHeader Create() { return new HighCounterHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The three ints follow the base fields in this order.
            base.Exchange(fields);
            fields.Int(ref dwEnableCycle);
            fields.Int(ref dwCycleMininum);
            fields.Int(ref dwCycleMaxinum);
        }
    }
}
