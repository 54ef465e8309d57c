/*
 * Header for ValElemItem sections holding three string pointers. SetStrPtr assigns them by id, and
 * Exchange passes them on after the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValElemItem section header.
    /// </summary>
    public class ValElemItemHeader : FileHeaderBase
    {
        /// <summary>
        /// All three pointers start at -1 and keep that value until SetStrPtr or Exchange sets
        /// them.
        /// </summary>
        public int spAddress = -1;
        public int spLabel = -1;
        public int spComment = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValElemItem;
        public override IFileHeader Create() { return new ValElemItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Ids 0, 1 and 2 map to address, label and comment. Any other id, such as 3, is handed to
        /// FileHeaderBase.SetStrPtr.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spAddress = sp; break;
                case 1: spLabel = sp; break;
                case 2: spComment = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        /// <summary>
        /// The order is the base fields, then spAddress, spLabel and spComment.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spAddress);
            fields.Int(ref spLabel);
            fields.Int(ref spComment);
        }
    }
}
