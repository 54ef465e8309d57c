/*
 * Defines the Modbus header and two versioned descendants, each extending the layout of the one
 * before it. ModbusHeader exchanges an item count, an item pointer and two string pointers. The
 * 2.2.47 class appends dwKeyID, and the 3.0.20 class appends dwUsePassword and spPassword. Because
 * each Exchange calls its base first, a 3.0.20 header carries all seven ints in the order base,
 * 2.2.47, 3.0.20. String ids chain the same way: the newest class handles id 2 and passes the rest
 * down.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Modbus section header.
    /// </summary>
    public class ModbusHeader : FileHeaderBase
    {
        public int dwItemCount;
        public int lpItem;
        public int spName = -1;
        public int spBrief = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Modbus;
        public override IFileHeader Create() { return new ModbusHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spBrief = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwItemCount);
            fields.Int(ref lpItem);
            fields.Int(ref spName);
            fields.Int(ref spBrief);
        }
    }

    /// <summary>
    /// The Modbus section header of files from version 2.2.47 on.
    /// </summary>
    public class ModbusHeader_Version_2_2_47 : ModbusHeader
    {
        public int dwKeyID;

        public override IFileHeader Create() { return new ModbusHeader_Version_2_2_47(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 47); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwKeyID);
        }
    }

    /// <summary>
    /// The Modbus section header of files from version 3.0.20 on.
    /// </summary>
    public class ModbusHeader_V3_0_20 : ModbusHeader_Version_2_2_47
    {
        public int dwUsePassword;
        /// <summary>
        /// Starts at -1, like the other string pointers.
        /// </summary>
        public int spPassword = -1;

        public override IFileHeader Create() { return new ModbusHeader_V3_0_20(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 20); }

        /// <summary>
        /// Id 2 sets spPassword. Id 0 or 1 passes through the 2.2.47 class, which has no override,
        /// to ModbusHeader, so id 1 sets spBrief. Id 3 reaches FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 2: spPassword = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwUsePassword);
            fields.Int(ref spPassword);
        }
    }
}
