/*
 * Carries a LadderLine section header. The shared base fields are exchanged first, then one int
 * array, dwData, through FileHeaderFields.Ints. Its minimum supported version is 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LadderLine section header.
    /// </summary>
    public class LadderLineHeader : FileHeaderBase
    {
        public int[] dwData;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LadderLine;
        public override IFileHeader Create() { return new LadderLineHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Ints(ref dwData);
        }
    }
}
