/*
 * Holds one CAM element header: dwTarget, bMode and a string slot, spAddress, exchanged in that
 * order after FileHeaderBase's fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CAMElement section header.
    /// </summary>
    public class CAMElementHeader : FileHeaderBase
    {
        public int dwTarget;
        public byte bMode;
        /// <summary>
        /// Starts at -1 until Exchange, or SetStrPtr with id 0, sets it; the GetString extension
        /// passes it to FileFormat.GetString to get its text.
        /// </summary>
        public int spAddress = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CAMElement;
        public override IFileHeader Create() { return new CAMElementHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spAddress = sp; break;
                // Ids other than 0 go to FileHeaderBase.
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwTarget);
            fields.Byte(ref bMode);
            fields.Int(ref spAddress);
        }
    }
}
