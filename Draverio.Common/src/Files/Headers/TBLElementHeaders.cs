/*
 * Defines the TBLElement section header: three ints with a byte among them, then two string-slot
 * fields, exchanged after the base fields. SetStrPtr fills the slot fields by id.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TBLElement section header.
    /// </summary>
    public class TBLElementHeader : FileHeaderBase
    {
        public int dwFrequency;
        public int dwNumber;
        public byte bWaitEvent;
        public int dwJump;
        public int spCondition = -1;
        public int spEnd = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.TBLElement;
        public override IFileHeader Create() { return new TBLElementHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spCondition and id 1 sets spEnd; other ids go to the base class, and an unset
        /// slot keeps its initial -1.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spCondition = sp; break;
                case 1: spEnd = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwFrequency);
            fields.Int(ref dwNumber);
            // bWaitEvent is exchanged as a single byte between dwNumber and dwJump.
            fields.Byte(ref bWaitEvent);
            fields.Int(ref dwJump);
            fields.Int(ref spCondition);
            fields.Int(ref spEnd);
        }
    }
}
