/*
 * Header for ValElemSystem sections that carries a child count and the int lpChildren, both
 * exchanged after the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValElemSystem section header.
    /// </summary>
    public class ValElemSystemHeader : FileHeaderBase
    {
        public int dwChildrenCount;
        public int lpChildren;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValElemSystem;
        public override IFileHeader Create() { return new ValElemSystemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Keeping dwChildrenCount before lpChildren fixes their order behind FileHeaderBase's
        /// part.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwChildrenCount);
            fields.Int(ref lpChildren);
        }
    }
}
