/*
 * Holds the AIOAnalogParams header: a count and an lp int for the analog inputs, then the same
 * pair for the analog outputs, passed to FileHeaderFields in that order after FileHeaderBase's
 * fields. The lp values are plain ints here, and nothing in this class follows them.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The AIOAnalogParams section header.
    /// </summary>
    public class AIOAnalogParamsHeader : FileHeaderBase
    {
        public int dwAICount;
        public int lpAI;
        public int dwAOCount;
        public int lpAO;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.AIOAnalogParams;
        public override IFileHeader Create() { return new AIOAnalogParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwAICount);
            fields.Int(ref lpAI);
            fields.Int(ref dwAOCount);
            fields.Int(ref lpAO);
        }
    }
}
