/*
 * Defines the SinglePhaseHighCounter header on top of HighCounterHeader, overriding its header
 * type and appending two ints to what the base exchanges.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SinglePhaseHighCounter section header.
    /// </summary>
    public class SinglePhaseHighCounterHeader : HighCounterHeader
    {
        public int dwDirection;
        public int dwNegative;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.SinglePhaseHighCounter;
        public override IFileHeader Create() { return new SinglePhaseHighCounterHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The base call comes first, so dwDirection and dwNegative follow the inherited
            // fields.
            base.Exchange(fields);
            fields.Int(ref dwDirection);
            fields.Int(ref dwNegative);
        }
    }
}
