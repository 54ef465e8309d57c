/*
 * Describes the HSCSItem section header, which holds two string pointers, spTarget and spCallName,
 * exchanged after the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HSCSItem section header.
    /// </summary>
    public class HSCSItemHeader : FileHeaderBase
    {
        public int spTarget = -1;
        public int spCallName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.HSCSItem;
        public override IFileHeader Create() { return new HSCSItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spTarget and id 1 sets spCallName, matching the exchange order; other ids go
        /// to the base class.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spTarget = sp; break;
                case 1: spCallName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spTarget);
            fields.Int(ref spCallName);
        }
    }
}
