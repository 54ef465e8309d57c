/*
 * Defines the PulseSuit section header, whose only own field is an int array exchanged after the
 * base fields with a single Ints call.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PulseSuit section header.
    /// </summary>
    public class PulseSuitHeader : FileHeaderBase
    {
        public int[] dwData;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PulseSuit;
        public override IFileHeader Create() { return new PulseSuitHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Ints(ref dwData);
        }
    }
}
