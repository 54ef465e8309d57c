/*
 * Defines the SDOModbusItem section header: a ushort followed by five string-slot ints, exchanged
 * after the base fields. SetStrPtr fills the slot fields by id, and those ids follow the same
 * order as the Exchange calls.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SDOModbusItem section header.
    /// </summary>
    public class SDOModbusItemHeader : FileHeaderBase
    {
        /// <summary>
        /// wRW is exchanged with UShort, so changing its type means changing that call too.
        /// </summary>
        public ushort wRW;
        public int spNodeId = -1;
        public int spSlaveAddress = -1;
        public int spSlaveCount = -1;
        public int spMasteAddress = -1;
        public int spComment = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.SDOModbusItem;
        public override IFileHeader Create() { return new SDOModbusItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Ids 0 to 4 map to spNodeId through spComment in order. For example, id 3 sets
        /// spMasteAddress, while id 5 or a negative id is passed to the base class.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spNodeId = sp; break;
                case 1: spSlaveAddress = sp; break;
                case 2: spSlaveCount = sp; break;
                case 3: spMasteAddress = sp; break;
                case 4: spComment = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.UShort(ref wRW);
            fields.Int(ref spNodeId);
            fields.Int(ref spSlaveAddress);
            fields.Int(ref spSlaveCount);
            fields.Int(ref spMasteAddress);
            fields.Int(ref spComment);
        }
    }
}
