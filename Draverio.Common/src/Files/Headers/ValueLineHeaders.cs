/*
 * Header for ValueLine sections with a count and lpChildren, exchanged after the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValueLine section header.
    /// </summary>
    public class ValueLineHeader : FileHeaderBase
    {
        public int dwCount;
        public int lpChildren;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValueLine;
        public override IFileHeader Create() { return new ValueLineHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// dwCount goes before lpChildren; swapping these two calls would swap their positions in
        /// the exchange.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwCount);
            fields.Int(ref lpChildren);
        }
    }
}
