/*
 * Holds the protocol constants shared by the communication layer: packet lengths, download option
 * bits, command bytes, address type codes, device error codes and the register base table that
 * maps element types to flat Modbus addresses. Apart from the static SLAVE_ADDRESS, every member
 * is a constant or static read-only data, so the class is used through its type without instances.
 * The conversion methods work as a pair of directions. GetPlsTableValue and GetModbusAddress turn
 * an element type and index into a 16-bit address. GetPlsTableBaseType maps an exact base back to
 * its type, and GetRegisterFromModbusAddress turns any flat address back into register text.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通信常量的定义类
    /// </summary>
    public abstract class CommDefines
    {
        /// <summary>最大读取数据</summary>
        public const byte USB_MAX_READ_LEN = 62;

        #region 读写标志
        /// <summary>FGS读取数据</summary>
        public const byte FGS_READ = 0xfe;
        /// <summary>FGS写入数据</summary>
        public const byte FGS_WRITE = 0xff;
        /// <summary>
        /// The value is used as declared. The code here sets no element count limit against it and
        /// does not enforce it anywhere.
        /// </summary>
        public const byte MAX_ELEM_NUM = 32;
        public const byte MAX_ADDRESS_TYPE = 6;

        #endregion

        /// <summary>
        /// This is a mutable static field, not a constant, so its value is shared by all code in
        /// the process. It holds the default byte value 0 until something assigns it.
        /// </summary>
        public static byte SLAVE_ADDRESS;

        #region 下载选项
        /// <summary>程序</summary>
        public const int OPTION_PROGRAM = 0x01;
        /// <summary>注释</summary>
        public const int OPTION_COMMENT = 0x02;
        /// <summary>初始化</summary>
        public const int OPTION_INITIALIZE = 0x04;
        /// <summary>设置</summary>
        public const int OPTION_SETTING = 0x08;
        #endregion

        #region 通信长度
        /// <summary>USB传输时的最大连续下载长度</summary>
        public const int USB_DOWN_MAX_LEN_TRANDIONAL = 54;
        /// <summary>USB传输时的待下载长度</summary>
        public const int USB_DOWN_LEN_TRANDIONAL = 54;
        /// <summary>USB传输时的最大下载长度</summary>
        public const int USB_DOWN_MAX_LEN = 64;
        /// <summary>USB传输时的常规下载长度</summary>
        public const int USB_DOWN_LEN = 64;
        /// <summary>USB传输时的常规上载长度</summary>
        public const int USB_UP_LEN = USB_DOWN_LEN - 12;
        /// <summary>连接串口时所建立的传输通道</summary>
        public const int SERIAL_COMMU_LEN = 1024;
        /// <summary>连接串口时所建立的其他数据传输通道</summary>
        public const int SERIAL_OTHER_LEN = 256;
        /// <summary>连接USB转串口通道所建立的传输通道</summary>
        public const int USBSERIAL_COMMU_LEN = 10000;
        #endregion

        #region 发送的命令定义
        /// <summary>通讯测试</summary>
        public const byte CMD_COM_TEST = 0x01;
        /// <summary>运行状态</summary>
        public const byte CMD_STATE_RUN = 0x02;
        /// <summary>停止状态</summary>
        public const byte CMD_STATE_STOP = 0x03;
        /// <summary>发送应用版本</summary>
        public const byte CMD_SEND_APP_VERSION = 0x04;
        /// <summary>
        /// The password commands take the consecutive codes 0x05, 0x06 and 0x07, between the
        /// version command and the holding-section command.
        /// </summary>
        public const byte CMD_PASSWD_UPLOAD = 0x05;
        /// <summary>下载密码</summary>
        public const byte CMD_PASSWD_DOWNLOAD = 0x06;
        public const byte CMD_PASSWD_MONITOR = 0x07;
        public const byte CMD_HOLDING_SECTION_SAVE = 0x08;
        /// <summary>
        /// This is the last code of the low command block 0x01–0x09. The IAP commands below
        /// continue at 0x10, so 0x0A–0x0F are not assigned in this class.
        /// </summary>
        public const byte CMD_IAP_BAUDRATE = 0x09;

        /// <summary>
        /// The IAP group occupies 0x10–0x17. The factory reset, chip ID and encrypt-code commands
        /// below continue the sequence at 0x18–0x1A.
        /// </summary>
        public const byte CMD_IAP_REBOOT = 0x10;
        public const byte CMD_IAP_DES_KEY = 0x11;
        public const byte CMD_IAP_PRO_BIN = 0x12;
        public const byte CMD_IAP_FINISH = 0x13;
        public const byte CMD_ALL_FINISH = 0x14;
        public const byte CMD_CANCEL_FORCE = 0x15;
        public const byte CMD_IAP_PACKET_START = 0x16;
        public const byte CMD_IAP_PACKET_END = 0x17;
        /// <summary>恢复出厂设置</summary>
        public const byte CMD_FACTORY_RESET = 0x18;
        /// <summary>读取芯片码</summary>
        public const byte CMD_READ_CHIP_ID = 0x19;
        /// <summary>设置加密码</summary>
        public const byte CMD_SET_ENCRYPT_CODE = 0x1A;
        /// <summary>
        /// Download commands sit in 0x20–0x2F. Each upload command below with the same suffix uses
        /// the download code plus 0x20. For example, PRO is 0x23 and 0x43, and ALL is 0x2D and
        /// 0x4D.
        /// </summary>
        public const byte CMD_DOWNLOAD_START = 0x20;
        public const byte CMD_DOWNLOAD_FINISH = 0x21;
        public const byte CMD_DOWNLOAD_PRO = 0x23;
        public const byte CMD_DOWNLOAD_COMMENT = 0x24;
        public const byte CMD_DOWNLOAD_ELEMTABLE = 0x25;
        public const byte CMD_DOWNLOAD_CONFIG = 0x26;
        public const byte CMD_DOWNLOAD_MODBUSTABLE = 0x27;
        public const byte CMD_DOWNLOAD_PLSTABLE = 0x28;
        public const byte CMD_DOWNLOAD_PLSBLOCK = 0x29;
        public const byte CMD_DOWNLOAD_HASH = 0x2A;
        public const byte CMD_DOWNLOAD_CHECK_ERROR = 0x2B;
        /// <summary>
        /// This value is written in decimal. 44 is 0x2C, so it fills the slot between CHECK_ERROR
        /// 0x2B and ALL 0x2D, and its upload partner is 0x4C.
        /// </summary>
        public const byte CMD_DOWNLOAD_LADDER_BINARY = 44;
        public const byte CMD_DOWNLOAD_ALL = 0x2D;
        public const byte CMD_DOWNLOAD_ONE_STEP = 0x2E;
        public const byte CMD_DOWNLOAD_ONE_STEP_END = 0x2F;
        /// <summary>
        /// Upload codes are the download codes plus 0x20. START 0x20 becomes 0x40, and
        /// LADDER_BINARY 0x2C becomes 0x4C. Some download codes have no upload partner here, such
        /// as HASH 0x2A, CHECK_ERROR 0x2B and the one-step pair.
        /// </summary>
        public const byte CMD_UPLOAD_START = 0x40;
        public const byte CMD_UPLOAD_FINISH = 0x41;
        public const byte CMD_UPLOAD_PRO = 0x43;
        public const byte CMD_UPLOAD_COMMENT = 0x44;
        public const byte CMD_UPLOAD_ELEMTABLE = 0x45;
        public const byte CMD_UPLOAD_CONFIG = 0x46;
        public const byte CMD_UPLOAD_MODBUSTABLE = 0x47;
        public const byte CMD_UPLOAD_PLSTABLE = 0x48;
        public const byte CMD_UPLOAD_PLSBLOCK = 0x49;
        public const byte CMD_UPLOAD_LADDER_BINARY = 0x4C;
        public const byte CMD_UPLOAD_ALL = 0x4D;
        /// <summary>上传XML文件，新版本协议</summary>
        public const byte CMD_UPLOAD_XML_2 = 0x4E;
        /// <summary>上传配置，新版本协议</summary>
        public const byte CMD_UPLOAD_CONFIG_2 = 0x4F;

        #endregion

        #region 拓展模块升降级相关的指令
        /// <summary>下载图标命令</summary>
        public const byte CMD_DOWNLOAD_ICON = 0x80;

        /// <summary>上传图标命令</summary>
        public const byte CMD_UPLOAD_ICON = 0x81;

        /// <summary>下载扩展图标命令</summary>
        public const byte CMD_DOWNLOAD_EXTENDICON = 0x82;

        /// <summary>上传扩展图标命令</summary>
        public const byte CMD_UPLOAD_EXTENDICON = 0x83;

        /// <summary>读取扩展数量</summary>
        public const byte CMD_READ_EXTEND_NUM = 0x82;

        /// <summary>读取拓展版卡的信息命令</summary>
        public const byte CMD_READ_EXTEND_INFO = 0x85;

        /// <summary>
        /// The commands from here to 0x92 continue the 0x8x block after READ_EXTEND_INFO 0x85. The
        /// codes 0x8B, 0x8D and 0x8E are not assigned in this class.
        /// </summary>
        public const byte CMD_FPGA_UPDATE = 0x86;
        public const byte CMD_FPGA_DOWN_POF = 0x87;
        public const byte CMD_FPGA_FINISH = 0x88;
        public const byte CMD_SET_LOCAL_CLOCK = 0x89;
        public const byte CMD_READ_VERSION_INFO = 0x8A;
        public const byte CMD_READ_HARDFAULT_INFO = 0x8C;
        public const byte CMD_SWITCH_USB_TO_HMI = 0x8F;
        public const byte CMD_CHANGE_COMMPARAS = 0x90;
        public const byte CMD_PLUGIN_MESSAGE = 0x91;
        public const byte CMD_DYNAMIC_IP_DETERMINE = 0x92;
        #endregion

        #region 地址类型定义
        /// <summary>
        /// Address type codes are byte values that are not contiguous. Plain types use 0–9 and
        /// 16–19, the _B variants use 22–29 and 32–37, and the SD, FSD, SM, EX, EY and D_PART codes
        /// sit at 20, 21, 50, 51, 52 and 72.
        /// </summary>
        public const byte ADDRESS_TYPE_X = 0;
        public const byte ADDRESS_TYPE_Y = 1;
        public const byte ADDRESS_TYPE_M = 2;
        public const byte ADDRESS_TYPE_S = 3;
        public const byte ADDRESS_TYPE_C = 4;
        public const byte ADDRESS_TYPE_T = 5;
        public const byte ADDRESS_TYPE_AI = 6;
        public const byte ADDRESS_TYPE_AO = 7;
        public const byte ADDRESS_TYPE_D = 8;
        public const byte ADDRESS_TYPE_V = 9;
        public const byte ADDRESS_TYPE_Z = 16;
        public const byte ADDRESS_TYPE_CV = 17;
        public const byte ADDRESS_TYPE_TV = 18;
        public const byte ADDRESS_TYPE_CV32 = 19;
        public const byte ADDRESS_TYPE_AI_B = 22;
        public const byte ADDRESS_TYPE_AO_B = 23;
        public const byte ADDRESS_TYPE_D_B = 24;
        public const byte ADDRESS_TYPE_V_B = 25;
        public const byte ADDRESS_TYPE_Z_B = 26;
        public const byte ADDRESS_TYPE_CV_B = 27;
        public const byte ADDRESS_TYPE_TV_B = 28;
        public const byte ADDRESS_TYPE_CV32_B = 29;
        /// <summary>
        /// For the bit elements X, Y, M, S, C and T, the _B code is the plain code plus 32, so 0–5
        /// become 32–37. The word _B codes 22–29 follow the plain order AI, AO, D, V, Z, CV, TV,
        /// CV32 instead.
        /// </summary>
        public const byte ADDRESS_TYPE_X_B = 32;
        public const byte ADDRESS_TYPE_Y_B = 33;
        public const byte ADDRESS_TYPE_M_B = 34;
        public const byte ADDRESS_TYPE_S_B = 35;
        public const byte ADDRESS_TYPE_C_B = 36;
        public const byte ADDRESS_TYPE_T_B = 37;
        public const byte ADDRESS_TYPE_SM = 50;
        /// <summary>
        /// SD and FSD are declared after SM, but their values 20 and 21 fall between CV32 19 and
        /// AI_B 22.
        /// </summary>
        public const byte ADDRESS_TYPE_SD = 20;
        public const byte ADDRESS_TYPE_FSD = 21;
        public const byte ADDRESS_TYPE_EX = 51;
        public const byte ADDRESS_TYPE_EY = 52;
        public const byte ADDRESS_TYPE_D_PART = 72;
        #endregion

        #region 物理寄存器定义
        public const int EXBitSize = 1024;
        public const int EYBitSize = 1024;
        public const int EXBitOffset = 512;
        public const int EYBitOffset = 512;
        public const int EAIWordSize = 80;
        public const int EAOWordSize = 80;
        public const int EAIWordOffset = 100;
        public const int EAOWordOffset = 100;

        /// <summary>
        /// These private bases equal the literals returned by GetPlsTableValue and matched by
        /// GetPlsTableBaseType. Those methods repeat the numbers instead of referring to these
        /// constants, so a change must be made in all three places. In decimal the bases are X 0, Y
        /// 10000, AI 20000, AO 20512, M 30000, D 40000, V 48192, Z 48200, S 50000, CV 60000, TV
        /// 60256, C 60512 and T 60768.
        /// </summary>
        private const ushort PLC_REG_X = 0x0000;
        private const ushort PLC_REG_Y = 0x2710;
        private const ushort PLC_REG_AI = 0x4E20;
        private const ushort PLC_REG_AO = 0x5020;
        private const ushort PLC_REG_M = 0x7530;
        private const ushort PLC_REG_S = 0xC350;
        private const ushort PLC_REG_D = 0x9C40;
        private const ushort PLC_REG_T = 0xED60;
        private const ushort PLC_REG_C = 0xEC60;
        private const ushort PLC_REG_TV = 0xEB60;
        private const ushort PLC_REG_CV = 0xEA60;
        /// <summary>
        /// K and H use the small values 0x10 and 0x11 instead of a high base. These values fall
        /// inside the X range of GetRegisterFromModbusAddress.
        /// </summary>
        private const ushort PLC_REG_K = 0x10;
        private const ushort PLC_REG_H = 0x11;
        private const ushort PLC_REG_V = 0xBC40;
        private const ushort PLC_REG_Z = 0xBC48;
        #endregion

        #region 命令数据
        /// <summary>命令数据</summary>
        public static readonly byte[] CMD_COMMU_FLAGS = new byte[] {
                0xF0,

                0xF1,

                0xF2
            
        };
        #endregion

        #region 地址类型 类型转换
        /// <summary>获取I/O表地址的修正数值</summary>
        public static ushort GetPlsTableValue(IValBaseType bas)
        {
            // A null argument makes bas?.E null, so no case matches. Any type not listed also
            // matches no case. In both situations control falls through to the final return of
            // 0x0000, which is the same value as X.
            switch (bas?.E)
            {
            case Enum_IValBaseType.X:
                return 0x0000;
            case Enum_IValBaseType.Y:
                return 0x2710;
            case Enum_IValBaseType.AI:
                return 0x4E20;
            case Enum_IValBaseType.AO:
                return 0x5020;
            case Enum_IValBaseType.M:
                return 0x7530;
            case Enum_IValBaseType.S:
                return 0xC350;
            case Enum_IValBaseType.D:
                return 0x9C40;
            case Enum_IValBaseType.T:
                return 0xED60;
            case Enum_IValBaseType.C:
                return 0xEC60;
            case Enum_IValBaseType.TV:
                return 0xEB60;
            case Enum_IValBaseType.CV:
                return 0xEA60;
            case Enum_IValBaseType.K:
                return 0x10;
            case Enum_IValBaseType.H:
                return 0x11;
            case Enum_IValBaseType.V:
                return 0xBC40;
            case Enum_IValBaseType.Z:
                return 0xBC48;
            }
            // A return value of 0 cannot be told apart from the genuine X base.
            return 0x0000;
        }
        /// <summary>获取Modbus地址</summary>
        public static ushort GetModbusAddress(ILadVal v)
        {
            // A null v passes a null store on to the overload, which then returns 0.
            return GetModbusAddress(v?.Store);
        }
        /// <summary>获取Modbus地址</summary>
        public static ushort GetModbusAddress(IValStore store)
        {
            // Null, constant and argument stores all return 0. This is the same address as X0, so
            // callers cannot tell these cases apart by the result alone.
            if (store == null) return 0;
            if (store.IsConst) return 0;
            if (store.IsArgument) return 0;
            // The address is the base plus the element index, computed as int and then cast. For
            // example, D with Idx 5 gives 0x9C40 + 5 = 0x9C45, which is 40005. In an unchecked
            // context a large index wraps: T with Idx 5000 gives 60768 + 5000 = 65768, which
            // truncates to 232.
            return (ushort)(GetPlsTableValue(store.Bas) + store.Idx);
        }
        /// <summary>获取基类型</summary>
        public static Enum_IValBaseType GetPlsTableBaseType(ushort value)
        {
            // Only exact base values match a case. An address that includes an index offset, such
            // as 0x9C45, returns NULL rather than D.
            switch (value)
            {
            case 0x0000: return Enum_IValBaseType.X;
            case 0x2710: return Enum_IValBaseType.Y;
            case 0x4e20: return Enum_IValBaseType.AI;
            case 0x5020: return Enum_IValBaseType.AO;
            case 0x7530: return Enum_IValBaseType.M;
            case 0xc350: return Enum_IValBaseType.S;
            case 0x9c40: return Enum_IValBaseType.D;
            case 0xed60: return Enum_IValBaseType.T;
            case 0xec60: return Enum_IValBaseType.C;
            case 0xeb60: return Enum_IValBaseType.TV;
            case 0xea60: return Enum_IValBaseType.CV;
            case 0x0010: return Enum_IValBaseType.K;
            case 0x0011: return Enum_IValBaseType.H;
            case 0xBC40: return Enum_IValBaseType.V;
            case 0xBC48: return Enum_IValBaseType.Z;
            default: return Enum_IValBaseType.NULL;
            }
        }
        /// <summary>
        /// Each test only needs an upper bound because the ranges are checked in ascending address
        /// order. Reordering the tests would make an earlier, wider test capture later ranges. For
        /// example, 0x9C45 fails every test up to M and returns "D5", and 0xBC4A returns "Z2". X
        /// and Y offsets go through SXY.ToSource, while every other type prints the decimal offset.
        /// </summary>
        public static string GetRegisterFromModbusAddress(ushort address)
        {
            if (address < 0x2710) return string.Format("X{0}", Converters.Objects.QConverters.SXY.ToSource(address));
            if (address < 0x4E20) return string.Format("Y{0}", Converters.Objects.QConverters.SXY.ToSource(address - 0x2710));
            if (address < 0x5020) return string.Format("AI{0}", address - 0x4E20);
            if (address < 0x7530) return string.Format("AO{0}", address - 0x5020);
            if (address < 0x9C40) return string.Format("M{0}", address - 0x7530);
            if (address < 0xBC40) return string.Format("D{0}", address - 0x9C40);
            if (address < 0xBC48) return string.Format("V{0}", address - 0xBC40);
            if (address < 0xC350) return string.Format("Z{0}", address - 0xBC48);
            if (address < 0xEA60) return string.Format("S{0}", address - 0xC350);
            if (address < 0xEB60) return string.Format("CV{0}", address - 0xEA60);
            if (address < 0xEC60) return string.Format("TV{0}", address - 0xEB60);
            if (address < 0xED60) return string.Format("C{0}", address - 0xEC60);
            // Every address from 0xED60 up to 0xFFFF maps to T, because there is no upper bound on
            // this last range.
            return $"T{address - 0xED60}";
        }

        #endregion

        #region 故障码 错误警告
        /// <summary>
        /// Error codes are byte values listed in the device's groupings, not in numeric order. For
        /// example, 122–124 appear before 73, and 190 follows 200. Some numbers are not assigned,
        /// such as 1–4, 11, 20 and 22. Search the whole region before reusing a value.
        /// </summary>
        public const byte NONE_ERROR = 0;
        public const byte UNSUPPORTED_ORDER = 5;
        public const byte HARD_FAULT_ERROR = 6;
        public const byte INT_WATCHDOG_ERROR = 7;
        public const byte POWERDOWN_RST_ERROR = 8;
        public const byte REALTIME_CLOCK_ERROR = 9;
        public const byte WATCH_DOG_TIMER_TIMEOUT_ERROR = 10;
        public const byte COM_DOWNLOAD_TIMEOUT_ERROR = 12;
        public const byte USB_DOWNLOAD_TIMEOUT_ERROR = 13;
        public const byte PLC_FLASH_ERROR_XML = 14;
        public const byte PLC_FLASH_ERROR_CONFIG = 15;
        public const byte PLC_FLASH_ERROR_HASHCODE = 16;
        public const byte PLC_FLASH_ERROR_MODBUSTABLE = 17;
        public const byte PLC_FLASH_ERROR_PLSTABLE = 18;
        public const byte PLC_FLASH_ERROR_PLSBLOCK = 19;
        public const byte PLS_DVIT_PARAM_ERROR = 21;
        public const byte PLS_PART_NUM_ERROR = 23;
        public const byte PLS_FIRST_PART_FREQ_ERROR = 24;
        public const byte PLS_FREQ_LOW_ERROR = 25;
        public const byte PLS_PART_PLSNUM_ERROR = 26;
        public const byte PLS_ACCTIME_ERROR = 27;
        public const byte PLS_ILLEGAL_ACC_ERROR = 28;
        public const byte PLS_LAST_PART_ERROR = 29;
        public const byte FPGA_UPLOAD_TIMEOUT_ERROR = 30;
        public const byte EPCS_CHECK_ID_ERROR = 31;
        public const byte EPCS_ERASE_BULK_ERROR = 32;
        public const byte EPCS_UPDATE_TIMEOUT_ERROR = 33;
        public const byte EPCS_UPDATE_PACKNUM_ERROR = 34;
        public const byte FPGA_CHECK_ACK_ERROR = 35;
        public const byte IN_DATA_ERROR = 36;
        public const byte IN_ELEMENT_TYPE_ERROR = 37;
        public const byte IN_SPEED_ERROR = 38;
        public const byte IN_POSITION_ERROR = 39;
        public const byte IN_RADIUS_ERROR = 40;
        public const byte IN_BEYOND_LIMT = 41;
        public const byte IN_ACC_SLOW_ERROR = 42;
        public const byte IN_BOWERR_ERROR = 43;
        public const byte IN_OVER_MAXFREQ = 44;
        public const byte CAM_DATA_ERROR = 45;
        public const byte CAM_PARA_ERROR = 46;
        public const byte CAM_KPNUM_ERROR = 47;
        public const byte CAM_RPNUM_ERROR = 48;
        public const byte CAM_MCDL_ERROR = 49;
        public const byte CAM_TABLE_ERROR = 50;
        public const byte ExModule_MOD_VERLOW = 52;
        public const byte ExModule_PLC_VERLOW = 53;
        public const byte ExModuleCom_ERROR = 54;
        public const byte ExModuleReConfig_TIMEOUT_ERROR = 55;
        public const byte ExModuleCheck_ERROR = 56;
        public const byte ExModulePara_ERROR = 57;
        public const byte NET_PORT_PARAMS_ERROR = 58;
        public const byte CAD_FLASH_ERROR = 59;
        public const byte HCNT_SETVALUE_ERROR = 63;
        public const byte CAD_FLASH_WR_ERROR = 64;
        public const byte CAD_DOWNLOAD_PACKNUM_ERROR = 65;
        public const byte CAD_READ_DRAWING_ERROR = 66;
        public const byte SPLINE_DATA_ERROR = 67;
        public const byte ZSIGNAL_ERROR = 68;
        public const byte ACDIST_ERROR = 69;
        public const byte HCNT_INDEX_ERROR = 70;
        public const byte HMIPLINE_FIFO_ERROR = 71;
        public const byte ECAM_FIFO_ERROR = 72;
        public const byte STACK_OVERFLOW_ERROR = 122;
        public const byte MEMORY_ASSESS_ERROR = 123;
        public const byte CAN_MODULE_OUTPUT_CONTROLLED_ERROR = 124;
        /// <summary>
        /// This group continues the pulse and counter codes at 73–83, 85, 89–90 and 100–102. The
        /// previous lines stopped at 72 before the three 12x codes.
        /// </summary>
        public const byte IN_PLS_YPORT_ERROR = 73;
        public const byte TBL_PARACHAG_ERROR = 74;
        public const byte PlsDis_OutTime_ERROR = 75;
        public const byte ZRNR_FREQMISS_ERROR = 76;
        public const byte ZRN_FREQMISS_ERROR = 77;
        public const byte HSCS_INDEX_INVALID = 78;
        public const byte HCNT_NOT_ENABLE = 79;
        public const byte IN_SPEED_LOW = 80;
        public const byte IN_SPEED_HIGH = 81;
        public const byte IN_PLSTABLE_EMPTY = 82;
        public const byte IN_CENTER_ERROR = 83;
        public const byte IN_MICRO_ARC = 85;
        public const byte IN_RETURNGAP_ERR = 89;
        public const byte FOLLOW_OVERFLOW = 90;
        public const byte TECAMDATASET_DisableWhileCal = 100;
        public const byte TECAMDATASET_DisableWhileConn = 101;
        public const byte HCNT_INDEX_NOTFOUND = 102;

        /// <summary>
        /// The CANopen, CAN work-mode and Ethernet codes form one unbroken run from 125 to 135.
        /// </summary>
        public const byte CANOPEN_OVERFLOW = 125;
        /// <summary>CANOPEN的CAN初始化失败</summary>
        public const byte CANOPEN_CANINIT_FAILED = 126;
        public const byte CANOPEN_MEMALLOC_FAILED = 127;
        public const byte CANOPEN_LSSINIT_FAILED = 128;
        public const byte CANOPEN_INIT_FAILED = 129;
        public const byte CANOPEN_PDOINIT_FAILED = 130;
        public const byte CAN_WORKMODE_TIMEOUT = 131;
        /// <summary>以太网初始化失败</summary>
        public const byte ETH_INIT_FAILED = 132;
        /// <summary>PHY芯片配置错误</summary>
        public const byte ETH_PHY_CONFIG_ERROR = 133;
        /// <summary>以太网参数配置失败</summary>
        public const byte ETH_PARAMS_CONFIG_FAILED = 134;
        /// <summary>监听端口失败</summary>
        public const byte ETH_TCP_SERVER_FAILED = 135;
        /// <summary>
        /// The analog and plug-in codes run from 160 to 165. The CAN configuration codes 170–172
        /// and the SOC temperature codes 180–181 follow.
        /// </summary>
        public const byte ANALOG_LOCAL_INIT_FAILED = 160;
        public const byte ANALOG_PLUGINK1_INIT_FAILED = 161;
        public const byte ANALOG_PLUGINK2_INIT_FAILED = 162;
        /// <summary>模拟量类型错误</summary>
        public const byte ANALOG_TC_NOT_NTC = 163;
        public const byte PLUGINK1_PULL_OUT = 164;
        public const byte PLUGINK2_PULL_OUT = 165;
        /// <summary>波特率配置错误</summary>
        public const byte CAN_BAUDRATE_CONFIG_FAILED = 170;
        /// <summary>不支持的CAN节点分配</summary>
        public const byte UNSUPPORTED_DISTRIBUTE_CANNODE = 171;
        /// <summary>CAN总线通讯错误</summary>
        public const byte CAN_COMMUNICATION_ERROR = 172;
        public const byte SOC_TEMP_LOW = 180;
        public const byte SOC_TEMP_HIGH = 181;


        /// <summary>数学计算错误</summary>
        public const byte MATH_ERROR = 200;

        /// <summary>
        /// This code is declared last, after MATH_ERROR, but its value 190 lies between 181 and
        /// 200.
        /// </summary>
        public const byte X_INTERRUPT_OCCUPIED = 190;
       #endregion
    }
}
