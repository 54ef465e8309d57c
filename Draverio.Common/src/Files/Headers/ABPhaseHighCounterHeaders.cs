/*
 * Describes the ABPhaseHighCounter section header as the HighCounterHeader fields followed by one
 * int, dwFreqPower.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ABPhaseHighCounter section header.
    /// </summary>
    public class ABPhaseHighCounterHeader : HighCounterHeader
    {
        public int dwFreqPower;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ABPhaseHighCounter;
        public override IFileHeader Create() { return new ABPhaseHighCounterHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The inherited fields are handed to FileHeaderFields first, so dwFreqPower always
            // comes after all of them.
            base.Exchange(fields);
            fields.Int(ref dwFreqPower);
        }
    }
}
