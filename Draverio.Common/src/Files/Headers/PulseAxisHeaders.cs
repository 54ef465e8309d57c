/*
 * Defines the PulseAxis section header, which exchanges three ints and then an int array, after
 * whatever the base class exchanges.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PulseAxis section header.
    /// </summary>
    public class PulseAxisHeader : FileHeaderBase
    {
        public int dwIsUsed;
        public int dwSuitsCount;
        public int lpSuits;
        public int[] dwData;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PulseAxis;
        public override IFileHeader Create() { return new PulseAxisHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwIsUsed);
            fields.Int(ref dwSuitsCount);
            fields.Int(ref lpSuits);
            // dwData is not initialised here, so it holds null until this call or a caller fills
            // it.
            fields.Ints(ref dwData);
        }
    }
}
