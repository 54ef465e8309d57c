/*
 * Defines the ModbusItem header and two versioned descendants, each appending fields after its
 * base's Exchange. The base exchanges a byte, a short and three ints. The 2.3.24 class adds
 * spComment, and the 3.12.0 class adds the byte TriggerMode and three more string pointers. String
 * ids are spread along the chain: the 3.12.0 class handles ids 3 to 5, the 2.3.24 class handles 2,
 * and ModbusItemHeader handles 0 and 1, with any other id reaching FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ModbusItem section header.
    /// </summary>
    public class ModbusItemHeader : FileHeaderBase
    {
        public byte bHandleCode;
        /// <summary>
        /// A signed short, exchanged through Short rather than UShort.
        /// </summary>
        public short wSlaveID;
        public int dwSlaveCount;
        public int spSlaveRegister = -1;
        public int spMasteRegister = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ModbusItem;
        public override IFileHeader Create() { return new ModbusItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spSlaveRegister = sp; break;
                case 1: spMasteRegister = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bHandleCode);
            fields.Short(ref wSlaveID);
            fields.Int(ref dwSlaveCount);
            fields.Int(ref spSlaveRegister);
            fields.Int(ref spMasteRegister);
        }
    }

    /// <summary>
    /// The ModbusItem section header of files from version 2.3.24 on.
    /// </summary>
    public class ModbusItemHeader_Version_2_3_24 : ModbusItemHeader
    {
        public int spComment = -1;

        public override IFileHeader Create() { return new ModbusItemHeader_Version_2_3_24(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 24); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 2: spComment = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spComment);
        }
    }

    /// <summary>
    /// The ModbusItem section header of files from version 3.12.0 on.
    /// </summary>
    public class ModbusItemHeader_Version_3_12_0 : ModbusItemHeader_Version_2_3_24
    {
        public byte TriggerMode;
        public int spSlaveID = -1;
        public int spSlaveCount = -1;
        public int spTriggerBit = -1;

        public override IFileHeader Create() { return new ModbusItemHeader_Version_3_12_0(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 12, 0); }

        /// <summary>
        /// Trace for a 3.12.0 header: id 4 sets spSlaveCount here, id 2 falls to the 2.3.24
        /// override and sets spComment, id 0 reaches ModbusItemHeader and sets spSlaveRegister, and
        /// id 6 ends at FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 3: spSlaveID = sp; break;
                case 4: spSlaveCount = sp; break;
                case 5: spTriggerBit = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // TriggerMode is exchanged as a byte between the inherited spComment and the three new
            // string pointers. Keep it first here so the older prefix and this tail stay in the
            // same order.
            fields.Byte(ref TriggerMode);
            fields.Int(ref spSlaveID);
            fields.Int(ref spSlaveCount);
            fields.Int(ref spTriggerBit);
        }
    }
}
