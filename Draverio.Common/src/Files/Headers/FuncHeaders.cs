/*
 * Describes the Func section header, which holds one string pointer, spName, set either by
 * Exchange or by SetStrPtr with id 0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Func section header.
    /// </summary>
    public class FuncHeader : FileHeaderBase
    {
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Func;
        public override IFileHeader Create() { return new FuncHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Only id 0 is mapped here; other ids go to FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spName);
        }
    }
}
