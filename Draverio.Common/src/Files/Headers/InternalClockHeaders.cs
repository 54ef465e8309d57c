/*
 * Declares the InternalClock section header, which reuses HighCounterHeader's three ints and its
 * Exchange but reports its own header type.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The InternalClock section header.
    /// </summary>
    public class InternalClockHeader : HighCounterHeader
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.InternalClock;
        public override IFileHeader Create() { return new InternalClockHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
