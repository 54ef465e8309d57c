/*
 * Queries one expansion module. _Write puts PackageIndex into the request, and _Read decodes the
 * reply into ExpansionIndex, EnumType, BarCode and Version, which stay readable afterwards. Each
 * field is filled only when the reply reaches it, so a short reply leaves earlier values in place.
 * The type byte goes through GetExModUnitTypeEnum, which returns named entries for listed codes
 * and maps the rest by a fixed offset.
 */
using Draverio.Common.Comm;
using Draverio.Common.Params;
using System;
using System.Text;

namespace Draverio.Comm.Commands.Expansions
{
    /// <summary>
    /// Queries one expansion module by index. The reply holds the index, a type code, an 18-byte
    /// ASCII barcode and a version.
    /// </summary>
    public class ExpansionMessagePackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get { return 0x85; }
        }

        public override int SizeOfWrite
        {
            get { return 9; }
        }

        public override int SizeOfRead
        {
            get { return 31; }
        }

        #region 属性

        /// <summary>
        /// Only the low 8 bits reach the device, because the value is sent as a single byte.
        /// </summary>
        private int packageindex;
        public int PackageIndex
        {
            get { return packageindex; }
            set { packageindex = value; }
        }

        /// <summary>
        /// The first reply byte overwrites this field, so any value set before a read is replaced.
        /// </summary>
        private int expansionindex;
        public int ExpansionIndex
        {
            get { return expansionindex; }
            set { expansionindex = value; }
        }

        private Enum_IExModUnitType enumtype;
        public Enum_IExModUnitType EnumType
        {
            get { return enumtype; }
        }

        private int version;
        public int Version
        {
            get { return version; }
        }

        /// <summary>
        /// Starts empty, so BarCode is empty rather than null until a reply of at least 20 bytes
        /// arrives.
        /// </summary>
        private string barcode = string.Empty;
        public string BarCode
        {
            get { return barcode; }
        }


        #endregion

        protected override void _Write(byte[] data, int start, int count)
        {
            base._Write(data, start, count);
            // The first payload byte selects which expansion module is queried.
            data[start] = (byte)PackageIndex;
        }

        /// <summary>
        /// Marked unsafe only because a pinned pointer is used to build the barcode string.
        /// </summary>
        protected override unsafe void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // Each test checks the last byte a field needs: count > 0 for byte 0, count > 1 for
            // byte 1.
            if (count > 0) expansionindex = data[start];
            if (count > 1) enumtype = GetExModUnitTypeEnum(data[start + 1]);
            // The barcode occupies payload bytes 2 to 19 and is read as a fixed 18 characters, so
            // any padding bytes stay in the string.
            if (count > 19)
            {
                // fixed pins the array so the pointer stays valid while the string constructor
                // reads from it.
                fixed (byte* p = &data[start + 2])
                    barcode = new string((sbyte*)p, 0, 18, Encoding.ASCII);
            }
            // The version sits right after the barcode, at offset 20.
            if (count > 21) version = CommByteReader.ReadShort(data, start + 20);
        }

        /// <summary>
        /// 获取扩展功能模块类型
        /// </summary>
        /// <param name="code">模块类型码</param>
        /// <returns>扩展功能模块类型</returns>
        protected Enum_IExModUnitType GetExModUnitTypeEnum(byte code)
        {
            // Listed codes are tested first, so the arithmetic fallbacks at the end apply only to
            // codes with no named entry.
            if (code == 0x00) return Enum_IExModUnitType.None;
            if (code == 0xB6) return Enum_IExModUnitType.通用16路PNPNPN输出;
            if (code == 0xBC) return Enum_IExModUnitType.DeviceNet主站;
            if (code == 0xBA) return Enum_IExModUnitType.Profibus主站;
            if (code == 0xB2) return Enum_IExModUnitType.ModBus主站_ModBus_TCP主站;
            if (code == 0xB1) return Enum_IExModUnitType.普通传输单元;
            if (code == 0xB3) return Enum_IExModUnitType.通讯型专用连接单元;
            if (code == 0xB4) return Enum_IExModUnitType.通用8通道K型热电偶输入模块;
            if (code == 0xB5) return Enum_IExModUnitType.通用16路模拟量输入模块;
            if (code == 0xB7) return Enum_IExModUnitType.通用16路继电器输出;
            if (code == 0xB8) return Enum_IExModUnitType.模拟量单元;
            if (code == 0xB9) return Enum_IExModUnitType.功能单元;
            if (code == 0xBB) return Enum_IExModUnitType.RFID单元;
            if (code == 0xBD) return Enum_IExModUnitType.CANOPEN单元;
            if (code == 0xBE) return Enum_IExModUnitType.条码阅读器单元;
            if (code == 0xBF) return Enum_IExModUnitType.EIP;
            // Unlisted codes of 0x80 and above map to code - 0x80 + 59. For example, 0x81 gives
            // enum value 60.
            if (code >= 0x80) return (Enum_IExModUnitType)(code - 0x80 + 59);
            // Other unlisted codes map to code + 19. For example, 0x05 gives enum value 24.
            return (Enum_IExModUnitType)(code + 19);
        }
    }
}
