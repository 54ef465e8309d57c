/*
 * Reuses the ABPhaseHighCounter layout unchanged for the ABZPhaseHighCounter section: it adds no
 * field and no Exchange, and only the section type and the instance Create returns differ.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ABZPhaseHighCounter section header.
    /// </summary>
    public class ABZPhaseHighCounterHeader : ABPhaseHighCounterHeader
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ABZPhaseHighCounter;
        public override IFileHeader Create() { return new ABZPhaseHighCounterHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
