/*
 * Reads a PLC program file, removes the byte masking on its program area, and decodes the 16-bit
 * words there into a flat list of DeltaUnit instructions with text operands. It then cuts that
 * list into the main, subroutine and interrupt routines of a DeltaProject. The static constructor
 * builds the lookup tables once: classifier lists made from each value of four enums, and a
 * 0x1000-slot table that maps numeric instruction codes to mnemonics. Translate is the one entry
 * point and calls MakeRoutine, GetLabeledInstName and GetLabelArgument along the way. Operand
 * decoding keeps state from word to word, so each operand is built from a pair of words read in
 * order.
 */
using static Draverio.Common.Converters.Objects.QConverters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>
    /// 台达翻译器。
    /// </summary>
    public class DeltaTranslator : IDisposable
    {
        /// <summary>
        /// Classifiers with one entry per value of Enum_Delta4BitInput, in the order the enum
        /// values are listed. Translate takes the first entry whose Assert accepts a word's high
        /// byte, so when two entries could accept the same byte, the earlier one wins.
        /// </summary>
        private static List<Delta4BitInput> List_4BitInput;
        /// <summary>
        /// Device-kind classifiers, one per Enum_Delta4BitValue value. They are matched against an
        /// operand byte, and their GetIndex supplies the high part of the device number.
        /// </summary>
        private static List<Delta4BitValue> List_4BitValue;
        /// <summary>
        /// Argument-kind classifiers, one per Enum_Delta4BitArgument value. They are matched
        /// against a word's high byte to decide how a ComplexArgument word pair is read.
        /// </summary>
        private static List<Delta4BitArgument> List_4BitArgument;
        /// <summary>
        /// Classifiers for whole 16-bit words, matched on both bytes and used only for words
        /// classed as F.
        /// </summary>
        private static List<Delta16BitSpecial> List_16BitSpecial;
        /// <summary>
        /// Instruction names indexed directly by numeric code; slots with no known instruction stay
        /// null. Translate reads this table only for units that have no name yet.
        /// </summary>
        private static List<DeltaInstName> List_InstName;
        /// <summary>
        /// Runs once before the type is first used, so every translator shares these tables; after
        /// that they are only read.
        /// </summary>
        static DeltaTranslator()
        {
            // Enum.GetValues returns the values sorted by their underlying numbers, and that order
            // decides which classifier FirstOrDefault tries first.
            List_4BitInput = Enum.GetValues(typeof(Enum_Delta4BitInput)).Cast<Enum_Delta4BitInput>().Select(e => new Delta4BitInput(e)).ToList();
            List_4BitValue = Enum.GetValues(typeof(Enum_Delta4BitValue)).Cast<Enum_Delta4BitValue>().Select(e => new Delta4BitValue(e)).ToList();
            List_4BitArgument = Enum.GetValues(typeof(Enum_Delta4BitArgument)).Cast<Enum_Delta4BitArgument>().Select(e => new Delta4BitArgument(e)).ToList();
            List_16BitSpecial = Enum.GetValues(typeof(Enum_Delta16BitSpecial)).Cast<Enum_Delta16BitSpecial>().Select(e => new Delta16BitSpecial(e)).ToList();
            // The 0x1000 slots cover every code Translate can build from a word, since b0 + (b1 &
            // 0x0f) * 0x100 is at most 0xFFF. The null padding lets the assignments below index
            // any slot without growing the list.
            List_InstName = new List<DeltaInstName>();
            for (int i = 0; i < 0x1000; i++)
            {
                List_InstName.Add(null);
            }
            // Each entry below is stored at the slot equal to its code. A later assignment to the
            // same slot replaces an earlier one.
            List_InstName[0x0010] = new DeltaInstName(0x0010, "CJ") { Comment = "条件转移" };
            List_InstName[0x0012] = new DeltaInstName(0x0012, "CALL") { Comment = "呼叫子程序" };
            List_InstName[0x0014] = new DeltaInstName(0x0014, "SRET") { Comment = "子程序结束" };
            List_InstName[0x0016] = new DeltaInstName(0x0016, "IRET") { Comment = "中断插入返回" };
            List_InstName[0x0018] = new DeltaInstName(0x0018, "EI") { Comment = "中断插入允许" };
            List_InstName[0x001A] = new DeltaInstName(0x001A, "DI") { Comment = "中断插入禁止" };
            List_InstName[0x001C] = new DeltaInstName(0x001C, "FEND") { Comment = "主程序结束" };
            List_InstName[0x001E] = new DeltaInstName(0x001E, "WDT") { Comment = "逾时监视定时器" };
            List_InstName[0x0020] = new DeltaInstName(0x0020, "FOR") { Comment = "循环范围开始" };
            List_InstName[0x0022] = new DeltaInstName(0x0022, "NEXT") { Comment = "循环范围结束" };
            List_InstName[0x0024] = new DeltaInstName(0x0024, "CMP") { Comment = "比较设定输出" };
            List_InstName[0x0026] = new DeltaInstName(0x0026, "ZCP") { Comment = "区间比较" };
            List_InstName[0x0028] = new DeltaInstName(0x0028, "MOV") { Comment = "数据传送" };
            // Where an odd code directly follows an even one, as here, the entry carries the
            // D-prefixed name of its even neighbour and usually the same comment.
            List_InstName[0x0029] = new DeltaInstName(0x0029, "DMOV") { Comment = "数据传送" };
            List_InstName[0x002A] = new DeltaInstName(0x002A, "SMOV") { Comment = "移位传送" };
            List_InstName[0x002B] = new DeltaInstName(0x002B, "DSMOV") { Comment = "移位传送" };
            List_InstName[0x002C] = new DeltaInstName(0x002C, "CML") { Comment = "反转传送" };
            List_InstName[0x002D] = new DeltaInstName(0x002D, "DCML") { Comment = "反转传送" };
            List_InstName[0x002E] = new DeltaInstName(0x002E, "BMOV") { Comment = "全部传送" };
            List_InstName[0x0030] = new DeltaInstName(0x0030, "FMOV") { Comment = "多点传送" };
            List_InstName[0x0032] = new DeltaInstName(0x0032, "XCH") { Comment = "数据交换" };
            List_InstName[0x0034] = new DeltaInstName(0x0034, "BCD") { Comment = "BIN → BCD 变换" };
            List_InstName[0x0036] = new DeltaInstName(0x0036, "BIN") { Comment = "BCD → BIN 变换" };
            List_InstName[0x0038] = new DeltaInstName(0x0038, "ADD") { Comment = "BIN 加法" };
            List_InstName[0x0039] = new DeltaInstName(0x0039, "DADD") { Comment = "双字BIN 加法" };
            List_InstName[0x003A] = new DeltaInstName(0x003A, "SUB") { Comment = "BIN 减法" };
            List_InstName[0x003B] = new DeltaInstName(0x003B, "DSUB") { Comment = "双字BIN 减法" };
            List_InstName[0x003C] = new DeltaInstName(0x003C, "MUL") { Comment = "BIN 乘法" };
            List_InstName[0x003D] = new DeltaInstName(0x003D, "DMUL") { Comment = "双字BIN 乘法" };
            List_InstName[0x003E] = new DeltaInstName(0x003E, "DIV") { Comment = "BIN 除法" };
            List_InstName[0x003F] = new DeltaInstName(0x003F, "DDIV") { Comment = "双字BIN 除法" };
            List_InstName[0x0040] = new DeltaInstName(0x0040, "INC") { Comment = "BIN 加一" };
            List_InstName[0x0041] = new DeltaInstName(0x0041, "DINC") { Comment = "双字BIN 加一" };
            List_InstName[0x0042] = new DeltaInstName(0x0042, "DEC") { Comment = "BIN 减一" };
            List_InstName[0x0043] = new DeltaInstName(0x0043, "DDEC") { Comment = "双字BIN 减一" };
            List_InstName[0x0044] = new DeltaInstName(0x0044, "WAND") { Comment = "逻辑与 (AND) 运算" };
            List_InstName[0x0045] = new DeltaInstName(0x0045, "DAND") { Comment = "双字逻辑与 (AND) 运算" };
            List_InstName[0x0046] = new DeltaInstName(0x0046, "WOR") { Comment = "逻辑或 (OR) 运算" };
            List_InstName[0x0047] = new DeltaInstName(0x0047, "DOR") { Comment = "双字逻辑或 (OR) 运算" };
            List_InstName[0x0048] = new DeltaInstName(0x0048, "WXOR") { Comment = "逻辑异或 (XOR) 运算" };
            List_InstName[0x0049] = new DeltaInstName(0x0049, "DXOR") { Comment = "双字逻辑异或 (XOR) 运算" };
            List_InstName[0x004C] = new DeltaInstName(0x004C, "ROR") { Comment = "右循环" };
            List_InstName[0x004D] = new DeltaInstName(0x004D, "DROR") { Comment = "双字右循环" };
            List_InstName[0x004E] = new DeltaInstName(0x004E, "ROL") { Comment = "左循环" };
            List_InstName[0x004F] = new DeltaInstName(0x004F, "DROL") { Comment = "双字左循环" };
            List_InstName[0x0050] = new DeltaInstName(0x0050, "RCR") { Comment = "附进位标志右循环" };
            List_InstName[0x0051] = new DeltaInstName(0x0051, "DRCR") { Comment = "双字附进位标志右循环" };
            List_InstName[0x0052] = new DeltaInstName(0x0052, "RCL") { Comment = "附进位标志左循环" };
            List_InstName[0x0053] = new DeltaInstName(0x0053, "DRCL") { Comment = "双字附进位标志左循环" };
            List_InstName[0x0054] = new DeltaInstName(0x0054, "SFTR") { Comment = "位右移" };
            List_InstName[0x0056] = new DeltaInstName(0x0056, "SFTL") { Comment = "位左移" };
            List_InstName[0x0058] = new DeltaInstName(0x0058, "WSFR") { Comment = "字右移" };
            List_InstName[0x005A] = new DeltaInstName(0x005A, "WSFL") { Comment = "字左移" };
            List_InstName[0x005C] = new DeltaInstName(0x005C, "SFWR") { Comment = "位移写入" };
            List_InstName[0x005E] = new DeltaInstName(0x005E, "SFRD") { Comment = "位移读出" };
            List_InstName[0x0060] = new DeltaInstName(0x0060, "ZRST") { Comment = "批次复位" };
            List_InstName[0x0062] = new DeltaInstName(0x0062, "DECO") { Comment = "译码" };
            List_InstName[0x0064] = new DeltaInstName(0x0064, "ENCO") { Comment = "编码" };
            List_InstName[0x0066] = new DeltaInstName(0x0066, "SUM") { Comment = "On 位数量" };
            List_InstName[0x0068] = new DeltaInstName(0x0068, "BON") { Comment = "On 位判定" };
            List_InstName[0x006A] = new DeltaInstName(0x006A, "MEAN") { Comment = "平均值" };
            List_InstName[0x006C] = new DeltaInstName(0x006C, "ANS") { Comment = "信号报警器置位" };
            List_InstName[0x006E] = new DeltaInstName(0x006E, "ANR") { Comment = "信号报警器复位" };
            List_InstName[0x0070] = new DeltaInstName(0x0070, "SQR") { Comment = "BIN 开平方" };
            List_InstName[0x0072] = new DeltaInstName(0x0072, "FLT") { Comment = "BIN 整数 → 二进制浮点数变换" };
            List_InstName[0x0074] = new DeltaInstName(0x0074, "REF") { Comment = "I/O 状态即时刷新" };
            List_InstName[0x0076] = new DeltaInstName(0x0076, "REFF") { Comment = "输入滤波器时间调整" };
            List_InstName[0x0078] = new DeltaInstName(0x0078, "MTR") { Comment = "矩阵分时输入" };
            List_InstName[0x007B] = new DeltaInstName(0x007B, "DHSCS") { Comment = "比较置位(高速计数器)" };
            List_InstName[0x007D] = new DeltaInstName(0x007D, "DHSCR") { Comment = "比较复位(高速计数器)" };
            List_InstName[0x007F] = new DeltaInstName(0x007F, "DHSZ") { Comment = "区间比较(高速计数器)" };
            List_InstName[0x0080] = new DeltaInstName(0x0080, "SPD") { Comment = "脉冲频率检测" };
            List_InstName[0x0082] = new DeltaInstName(0x0082, "PLSY") { Comment = "脉冲输出" };
            List_InstName[0x0084] = new DeltaInstName(0x0084, "PWM") { Comment = "脉冲波宽调制" };
            List_InstName[0x0086] = new DeltaInstName(0x0086, "PLSR") { Comment = "附加减速脉冲输出" };
            List_InstName[0x0088] = new DeltaInstName(0x0088, "IST") { Comment = "手动/自动控制" };
            List_InstName[0x008A] = new DeltaInstName(0x008A, "SER") { Comment = "数据检索" };
            List_InstName[0x008C] = new DeltaInstName(0x008C, "ABSD") { Comment = "绝对方式凸轮控制" };
            List_InstName[0x008E] = new DeltaInstName(0x008E, "INCD") { Comment = "相对方式凸轮控制" };
            List_InstName[0x0090] = new DeltaInstName(0x0090, "TTMR") { Comment = "示教式定时器" };
            List_InstName[0x0092] = new DeltaInstName(0x0092, "STMR") { Comment = "特殊定时器" };
            List_InstName[0x0094] = new DeltaInstName(0x0094, "ALT") { Comment = "On/Off 交替" };
            List_InstName[0x0096] = new DeltaInstName(0x0096, "RAMP") { Comment = "斜坡信号" };
            List_InstName[0x009A] = new DeltaInstName(0x009A, "SORT") { Comment = "数据整理排序" };
            List_InstName[0x009C] = new DeltaInstName(0x009C, "TKY") { Comment = "十键键盘输入" };
            List_InstName[0x009E] = new DeltaInstName(0x009E, "HKY") { Comment = "十六键键盘输入" };
            List_InstName[0x00A0] = new DeltaInstName(0x00A0, "DSW") { Comment = "数字开关" };
            List_InstName[0x00A2] = new DeltaInstName(0x00A2, "SEGD") { Comment = "七段显示器译码" };
            List_InstName[0x00A4] = new DeltaInstName(0x00A4, "SEGL") { Comment = "七段显示器分时显示" };
            List_InstName[0x00A6] = new DeltaInstName(0x00A6, "ARWS") { Comment = "方向开关控制" };
            List_InstName[0x00A8] = new DeltaInstName(0x00A8, "ASC") { Comment = "ASCII 码变换" };
            List_InstName[0x00AA] = new DeltaInstName(0x00AA, "PR") { Comment = "ASCII 码打印" };
            List_InstName[0x00AC] = new DeltaInstName(0x00AC, "FROM") { Comment = "扩展模块CR数据读出" };
            List_InstName[0x00AE] = new DeltaInstName(0x00AE, "TO") { Comment = "扩展模块CR数据写入" };
            List_InstName[0x00B0] = new DeltaInstName(0x00B0, "RS") { Comment = "串行数据传送" };
            List_InstName[0x00B2] = new DeltaInstName(0x00B2, "PRUN") { Comment = "8 进制位传送" };
            List_InstName[0x00B4] = new DeltaInstName(0x00B4, "ASCI") { Comment = "HEX 转为 ASCII" };
            List_InstName[0x00B6] = new DeltaInstName(0x00B6, "HEX") { Comment = "ASCII 转为 HEX" };
            List_InstName[0x00B8] = new DeltaInstName(0x00B8, "CCD") { Comment = "校验码" };
            List_InstName[0x00BA] = new DeltaInstName(0x00BA, "VRRD") { Comment = "电位器值读出" };
            List_InstName[0x00BC] = new DeltaInstName(0x00BC, "VRSC") { Comment = "电位器刻度读出" };
            List_InstName[0x00BE] = new DeltaInstName(0x00BE, "ABS") { Comment = "绝对值运算" };
            List_InstName[0x00C0] = new DeltaInstName(0x00C0, "PID") { Comment = "PID 运算" };
            List_InstName[0x00C2] = new DeltaInstName(0x00C2, "MODRD") { Comment = "MODBUS 数据读取" };
            List_InstName[0x00C4] = new DeltaInstName(0x00C4, "MODWR") { Comment = "MODBUS 数据写入" };
            List_InstName[0x00D0] = new DeltaInstName(0x00D0, "LRC") { Comment = "LRC 校验码计算" };
            List_InstName[0x00D2] = new DeltaInstName(0x00D2, "CRC") { Comment = "CRC 校验码计算" };
            List_InstName[0x00DC] = new DeltaInstName(0x00DC, "FWD") { Comment = "VFD-A 变频器正转指令" };
            List_InstName[0x00DE] = new DeltaInstName(0x00DE, "REV") { Comment = "VFD-A 变频器反转指令" };
            List_InstName[0x00E0] = new DeltaInstName(0x00E0, "STOP") { Comment = "VFD-A 变频器停止指令" };
            List_InstName[0x00E2] = new DeltaInstName(0x00E2, "RDST") { Comment = "VFD-A 变频器状态读取" };
            List_InstName[0x00E4] = new DeltaInstName(0x00E4, "RSTEF") { Comment = "VFD-A 变频器异常复位" };
            List_InstName[0x00EA] = new DeltaInstName(0x00EA, "SWRD") { Comment = "数字开关读取" };
            List_InstName[0x00ED] = new DeltaInstName(0x00ED, "DECMP") { Comment = "二进制浮点数比较" };
            List_InstName[0x00EF] = new DeltaInstName(0x00EF, "DEZCP") { Comment = "二进制浮点数区间比较" };
            List_InstName[0x00F1] = new DeltaInstName(0x00F1, "DMOVR") { Comment = "浮点数数据传送" };
            List_InstName[0x00F2] = new DeltaInstName(0x00F2, "ETHRW") { Comment = "以太网通信" };
            List_InstName[0x00F4] = new DeltaInstName(0x00F4, "MUL16") { Comment = "二进制浮点数乘法" };
            List_InstName[0x00F5] = new DeltaInstName(0x00F5, "MUL32") { Comment = "二进制浮点数乘法" };
            List_InstName[0x00F6] = new DeltaInstName(0x00F6, "DIV16") { Comment = "二进制浮点数除法" };
            List_InstName[0x00F7] = new DeltaInstName(0x00F7, "DIV32") { Comment = "二进制浮点数除法" };
            List_InstName[0x00F9] = new DeltaInstName(0x00F9, "DRAD") { Comment = "角度→弧度" };
            List_InstName[0x00FB] = new DeltaInstName(0x00FB, "DDEG") { Comment = "弧度→角度" };
            List_InstName[0x00FD] = new DeltaInstName(0x00FD, "DEBCD") { Comment = "二进制浮点数→十进制浮点数" };
            List_InstName[0x00FF] = new DeltaInstName(0x00FF, "DEBIN") { Comment = "十进制浮点数→二进制浮点数" };
            List_InstName[0x0101] = new DeltaInstName(0x0101, "DEADD") { Comment = "二进制浮点数加法" };
            List_InstName[0x0103] = new DeltaInstName(0x0103, "DESUB") { Comment = "二进制浮点数法" };
            List_InstName[0x0105] = new DeltaInstName(0x0105, "DEMUL") { Comment = "二进制浮点数乘法" };
            List_InstName[0x0107] = new DeltaInstName(0x0107, "DEDIV") { Comment = "二进制浮点数除法" };
            List_InstName[0x0109] = new DeltaInstName(0x0109, "DEXP") { Comment = "二进制浮点数取指数" };
            List_InstName[0x010B] = new DeltaInstName(0x010B, "DLN") { Comment = "二进制浮点数取自然对数" };
            List_InstName[0x010D] = new DeltaInstName(0x010D, "DLOG") { Comment = "二进制浮点数取对数" };
            List_InstName[0x010F] = new DeltaInstName(0x010F, "DESQR") { Comment = "二进制浮点数平方" };
            List_InstName[0x0111] = new DeltaInstName(0x0111, "DPOW") { Comment = "浮点数乘方" };
            List_InstName[0x0113] = new DeltaInstName(0x0113, "INT") { Comment = "二进制浮点数→BIN 整数变换" };
            List_InstName[0x0115] = new DeltaInstName(0x0115, "DSIN") { Comment = "二进制浮点数SIN 运算" };
            List_InstName[0x0117] = new DeltaInstName(0x0117, "DCOS") { Comment = "二进制浮点数COS 运算" };
            List_InstName[0x0119] = new DeltaInstName(0x0119, "DTAN") { Comment = "二进制浮点数TAN 运算" };
            List_InstName[0x011B] = new DeltaInstName(0x011B, "DASIN") { Comment = "二进制浮点数ASIN 运算" };
            List_InstName[0x011D] = new DeltaInstName(0x011D, "DACOS") { Comment = "二进制浮点数ACOS 运算" };
            List_InstName[0x011F] = new DeltaInstName(0x011F, "DATAN") { Comment = "二进制浮点数ATAN 运算" };
            List_InstName[0x0121] = new DeltaInstName(0x0121, "DSINH") { Comment = "二进制浮点数SINH 运算" };
            List_InstName[0x0122] = new DeltaInstName(0x0122, "DCOSH") { Comment = "二进制浮点数COSH 运算" };
            List_InstName[0x0125] = new DeltaInstName(0x0125, "DTANH") { Comment = "二进制浮点数TANH 运算" };
            List_InstName[0x013E] = new DeltaInstName(0x013E, "DELAY") { Comment = "延迟指令" };
            List_InstName[0x0140] = new DeltaInstName(0x0140, "GPWM") { Comment = "一般用脉冲波宽调变" };
            List_InstName[0x0142] = new DeltaInstName(0x0142, "FTC") { Comment = "模糊化温度控制" };
            List_InstName[0x0146] = new DeltaInstName(0x0146, "SWAP") { Comment = "上/下 字节交换" };
            List_InstName[0x0148] = new DeltaInstName(0x0148, "MEMR") { Comment = "文件寄存器读出" };
            List_InstName[0x014A] = new DeltaInstName(0x014A, "MEMW") { Comment = "文件寄存器写入" };
            List_InstName[0x014C] = new DeltaInstName(0x014C, "MODRW") { Comment = "MODBUS 读写" };
            List_InstName[0x014E] = new DeltaInstName(0x014E, "PWD") { Comment = "输入脉宽检测" };
            List_InstName[0x0150] = new DeltaInstName(0x0150, "RTMU") { Comment = "中断子程序执行时间测量开始" };
            List_InstName[0x0152] = new DeltaInstName(0x0152, "RTMD") { Comment = "中断子程序执行时间测量结束" };
            List_InstName[0x0154] = new DeltaInstName(0x0154, "RAND") { Comment = "随机数值产生" };
            List_InstName[0x0157] = new DeltaInstName(0x0157, "DABSR") { Comment = "ABS 现在值读出" };
            List_InstName[0x0158] = new DeltaInstName(0x0158, "ZRN") { Comment = "原点回归" };
            List_InstName[0x0159] = new DeltaInstName(0x0159, "DZRN") { Comment = "原点回归" };
            List_InstName[0x015A] = new DeltaInstName(0x015A, "PLSV") { Comment = "附旋转方向脉冲输出" };
            List_InstName[0x015B] = new DeltaInstName(0x015B, "DPLSV") { Comment = "附旋转方向脉冲输出" };
            List_InstName[0x015C] = new DeltaInstName(0x015C, "DRVI") { Comment = "相对定位" };
            List_InstName[0x015D] = new DeltaInstName(0x015D, "DDRVI") { Comment = "相对定位" };
            List_InstName[0x015E] = new DeltaInstName(0x015E, "DRVA") { Comment = "绝对定位" };
            List_InstName[0x015F] = new DeltaInstName(0x015F, "DDRVA") { Comment = "绝对定位" };
            List_InstName[0x0160] = new DeltaInstName(0x0160, "TCMP") { Comment = "万年历数据比较" };
            List_InstName[0x0162] = new DeltaInstName(0x0162, "TZCP") { Comment = "万年历数据取间比较" };
            List_InstName[0x0164] = new DeltaInstName(0x0164, "TADD") { Comment = "万年历数据加法" };
            List_InstName[0x0166] = new DeltaInstName(0x0166, "TSUB") { Comment = "万年历数据减法" };
            List_InstName[0x016C] = new DeltaInstName(0x016C, "TRD") { Comment = "万年历数据读出" };
            List_InstName[0x016E] = new DeltaInstName(0x016E, "TWR") { Comment = "万年历数据写入" };
            List_InstName[0x0170] = new DeltaInstName(0x0170, "MVM") { Comment = "指定位搬移" };
            List_InstName[0x0172] = new DeltaInstName(0x0172, "HOUR") { Comment = "时间表" };
            List_InstName[0x0174] = new DeltaInstName(0x0174, "GRY") { Comment = "BIN→GRY 码变换" };
            List_InstName[0x0176] = new DeltaInstName(0x0176, "GBIN") { Comment = "GRY 码→BIN 变换" };
            List_InstName[0x0177] = new DeltaInstName(0x0177, "DADDR") { Comment = "浮点数值加法" };
            List_InstName[0x0179] = new DeltaInstName(0x0179, "DSUBR") { Comment = "浮点数值减法" };
            List_InstName[0x017B] = new DeltaInstName(0x017B, "DMULR") { Comment = "浮点数值乘法" };
            List_InstName[0x017D] = new DeltaInstName(0x017D, "DDIVR") { Comment = "浮点数值除法" };
            List_InstName[0x017E] = new DeltaInstName(0x017E, "MMOV") { Comment = "放大传送" };
            List_InstName[0x0181] = new DeltaInstName(0x0180, "GPS") { Comment = "(GPS)接收通訊指令" };
            List_InstName[0x0183] = new DeltaInstName(0x0182, "DSPA") { Comment = "太陽能板位置指令" };
            List_InstName[0x0185] = new DeltaInstName(0x0184, "WSUM") { Comment = "求和" };
            List_InstName[0x0187] = new DeltaInstName(0x0186, "MAND") { Comment = "矩阵与（AND）运算" };
            List_InstName[0x0189] = new DeltaInstName(0x0188, "MOR") { Comment = "矩阵或（OR）运算" };
            List_InstName[0x018B] = new DeltaInstName(0x018A, "MXOR") { Comment = "矩阵异或（XOR）运算" };
            List_InstName[0x018D] = new DeltaInstName(0x018C, "MXNR") { Comment = "矩阵同或（XNR）运算" };
            List_InstName[0x018F] = new DeltaInstName(0x018E, "MINV") { Comment = "矩阵反相" };
            List_InstName[0x0191] = new DeltaInstName(0x0190, "MCMP") { Comment = "矩阵比较" };
            List_InstName[0x0193] = new DeltaInstName(0x0192, "MBRD") { Comment = "矩阵位读出" };
            List_InstName[0x0195] = new DeltaInstName(0x0194, "MBWR") { Comment = "矩阵位写入" };
            List_InstName[0x0197] = new DeltaInstName(0x0196, "MBS") { Comment = "矩阵位位移" };
            List_InstName[0x0199] = new DeltaInstName(0x0198, "MBR") { Comment = "矩阵位循环移位" };
            List_InstName[0x019B] = new DeltaInstName(0x019A, "MBC") { Comment = "矩阵位状态计数" };
            List_InstName[0x019D] = new DeltaInstName(0x019D, "DPPMR") { Comment = "双轴相对点运动" };
            List_InstName[0x019F] = new DeltaInstName(0x019F, "DPPMA") { Comment = "双轴绝对点运动" };
            List_InstName[0x01A1] = new DeltaInstName(0x01A1, "DCIMR") { Comment = "双轴相对圆弧插补" };
            List_InstName[0x01A3] = new DeltaInstName(0x01A3, "DCIMA") { Comment = "双轴绝对圆弧插补" };
            List_InstName[0x01A5] = new DeltaInstName(0x01A5, "DPTPO") { Comment = "单轴建表式脉冲输出" };
            List_InstName[0x01A6] = new DeltaInstName(0x01A6, "HST") { Comment = "高速定时器" };
            List_InstName[0x01A8] = new DeltaInstName(0x01A8, "DCLLM") { Comment = "閉迴路定位控制" };
            List_InstName[0x01AA] = new DeltaInstName(0x01AA, "DVSPO") { Comment = "可變速度脈波輸出" };
            List_InstName[0x01AC] = new DeltaInstName(0x01AC, "DICF") { Comment = "立即變更頻率指令" };
            List_InstName[0x01B2] = new DeltaInstName(0x01B2, "SCAL") { Comment = "比例運算" };
            List_InstName[0x01B4] = new DeltaInstName(0x01B4, "SCLP") { Comment = "參數型比例運算" };
            List_InstName[0x01B8] = new DeltaInstName(0x01B8, "CMPT") { Comment = "表格比較指令" };
            List_InstName[0x01BA] = new DeltaInstName(0x01BA, "ASDRW") { Comment = "台达服务器通讯指令" };
            List_InstName[0x01BC] = new DeltaInstName(0x01BC, "CSFO") { Comment = "擷取速度與追隨輸出指令" };
            List_InstName[0x0234] = new DeltaInstName(0x0234, "BSET") { Comment = "字符装置位动作保持On" };
            List_InstName[0x0236] = new DeltaInstName(0x0236, "BRST") { Comment = "字符装置位清除" };
            List_InstName[0x0238] = new DeltaInstName(0x0238, "BLD") { Comment = "字符装置位加载A接点" };
            List_InstName[0x023A] = new DeltaInstName(0x023A, "BLDI") { Comment = "字符装置位加载B接点" };
            List_InstName[0x023C] = new DeltaInstName(0x023C, "BAND") { Comment = "字符装置位串联A接点" };
            List_InstName[0x023E] = new DeltaInstName(0x023E, "BANI") { Comment = "字符装置位串联B接点" };
            List_InstName[0x0240] = new DeltaInstName(0x0240, "BOR") { Comment = "字符装置位并联A接点" };
            List_InstName[0x0242] = new DeltaInstName(0x0242, "BORI") { Comment = "字符装置位并联B接点" };
            List_InstName[0x026E] = new DeltaInstName(0x026E, "LDZ>") { Comment = "接点型态絶对值比较LDZ※" };
            List_InstName[0x0270] = new DeltaInstName(0x0270, "LDZ>=") { Comment = "接点型态絶对值比较LDZ※" };
            List_InstName[0x0272] = new DeltaInstName(0x0272, "LDZ<") { Comment = "接点型态絶对值比较LDZ※" };
            List_InstName[0x0274] = new DeltaInstName(0x0274, "LDZ<=") { Comment = "接点型态絶对值比较LDZ※" };
            List_InstName[0x0276] = new DeltaInstName(0x0276, "LDZ==") { Comment = "接点型态絶对值比较LDZ※" };
            List_InstName[0x0278] = new DeltaInstName(0x0278, "LDZ<>") { Comment = "接点型态絶对值比较LDZ※" };
            List_InstName[0x027A] = new DeltaInstName(0x027A, "ANDZ>") { Comment = "接点型态絶对值比较ANDZ※" };
            List_InstName[0x027C] = new DeltaInstName(0x027C, "ANDZ>=") { Comment = "接点型态絶对值比较ANDZ※" };
            List_InstName[0x027E] = new DeltaInstName(0x027E, "ANDZ<") { Comment = "接点型态絶对值比较ANDZ※" };
            List_InstName[0x0280] = new DeltaInstName(0x0280, "ANDZ<=") { Comment = "接点型态絶对值比较ANDZ※" };
            List_InstName[0x0282] = new DeltaInstName(0x0282, "ANDZ==") { Comment = "接点型态絶对值比较ANDZ※" };
            List_InstName[0x0284] = new DeltaInstName(0x0284, "ANDZ<>") { Comment = "接点型态絶对值比较ANDZ※" };
            List_InstName[0x0286] = new DeltaInstName(0x0286, "ORZ>") { Comment = "接点型态絶对值比较ORZ※" };
            List_InstName[0x0288] = new DeltaInstName(0x0288, "ORZ>=") { Comment = "接点型态絶对值比较ORZ※" };
            List_InstName[0x028A] = new DeltaInstName(0x028A, "ORZ<") { Comment = "接点型态絶对值比较ORZ※" };
            List_InstName[0x028C] = new DeltaInstName(0x028C, "ORZ<=") { Comment = "接点型态絶对值比较ORZ※" };
            List_InstName[0x028E] = new DeltaInstName(0x028E, "ORZ==") { Comment = "接点型态絶对值比较ORZ※" };
            List_InstName[0x0290] = new DeltaInstName(0x0290, "ORZ<>") { Comment = "接点型态絶对值比较ORZ※" };
            // These comparison entries carry a name but no Comment.
            List_InstName[0x01D0] = new DeltaInstName(0x01D0, "LD=");
            List_InstName[0x01D1] = new DeltaInstName(0x01D1, "DLD=");
            List_InstName[0x01D2] = new DeltaInstName(0x01D2, "LD>");
            List_InstName[0x01D3] = new DeltaInstName(0x01D3, "DLD>");
            List_InstName[0x01D4] = new DeltaInstName(0x01D4, "LD<");
            List_InstName[0x01D5] = new DeltaInstName(0x01D5, "DLD<");
            List_InstName[0x01D8] = new DeltaInstName(0x01D8, "LD<>");
            List_InstName[0x01D9] = new DeltaInstName(0x01D9, "DLD<>");
            List_InstName[0x01DA] = new DeltaInstName(0x01DA, "LD<=");
            List_InstName[0x01DB] = new DeltaInstName(0x01DB, "DLD<=");
            List_InstName[0x01DC] = new DeltaInstName(0x01DC, "LD>=");
            List_InstName[0x01DD] = new DeltaInstName(0x01DD, "DLD>=");
            List_InstName[0x01E0] = new DeltaInstName(0x01E0, "AND=");
            List_InstName[0x01E1] = new DeltaInstName(0x01E1, "DAND=");
            List_InstName[0x01E2] = new DeltaInstName(0x01E2, "AND>");
            List_InstName[0x01E3] = new DeltaInstName(0x01E3, "DAND>");
            List_InstName[0x01E4] = new DeltaInstName(0x01E4, "AND<");
            List_InstName[0x01E5] = new DeltaInstName(0x01E5, "DAND<");
            List_InstName[0x01E8] = new DeltaInstName(0x01E8, "AND<>");
            List_InstName[0x01E9] = new DeltaInstName(0x01E9, "DAND<>");
            List_InstName[0x01EA] = new DeltaInstName(0x01EA, "AND<=");
            List_InstName[0x01EB] = new DeltaInstName(0x01EB, "DAND<=");
            List_InstName[0x01EC] = new DeltaInstName(0x01EC, "AND>=");
            List_InstName[0x01ED] = new DeltaInstName(0x01ED, "DAND>=");
            List_InstName[0x01F0] = new DeltaInstName(0x01F0, "OR=");
            List_InstName[0x01F1] = new DeltaInstName(0x01F1, "DOR=");
            List_InstName[0x01F2] = new DeltaInstName(0x01F2, "OR>");
            List_InstName[0x01F3] = new DeltaInstName(0x01F3, "DAOR>");
            List_InstName[0x01F4] = new DeltaInstName(0x01F4, "OR<");
            List_InstName[0x01F5] = new DeltaInstName(0x01F5, "DOR<");
            List_InstName[0x01F8] = new DeltaInstName(0x01F8, "OR<>");
            List_InstName[0x01F9] = new DeltaInstName(0x01F9, "DOR<>");
            List_InstName[0x01FA] = new DeltaInstName(0x01FA, "OR<=");
            List_InstName[0x01FB] = new DeltaInstName(0x01FB, "DOR<=");
            List_InstName[0x01FC] = new DeltaInstName(0x01FC, "OR>=");
            List_InstName[0x01FD] = new DeltaInstName(0x01FD, "DOR>=");
            List_InstName[0x0247] = new DeltaInstName(0x0247, "FLD=");
            List_InstName[0x0249] = new DeltaInstName(0x0249, "FLD>");
            List_InstName[0x024B] = new DeltaInstName(0x024B, "FLD<");
            List_InstName[0x024D] = new DeltaInstName(0x024D, "FLD<>");
            List_InstName[0x024F] = new DeltaInstName(0x024F, "FLD<=");
            List_InstName[0x0251] = new DeltaInstName(0x0251, "FLD>=");
            List_InstName[0x0253] = new DeltaInstName(0x0253, "FAND=");
            List_InstName[0x0255] = new DeltaInstName(0x0255, "FAND>");
            List_InstName[0x0257] = new DeltaInstName(0x0257, "FAND<");
            List_InstName[0x0259] = new DeltaInstName(0x0259, "FAND<>");
            List_InstName[0x025B] = new DeltaInstName(0x025B, "FAND<=");
            List_InstName[0x025D] = new DeltaInstName(0x025D, "FAND>=");
            List_InstName[0x025F] = new DeltaInstName(0x025F, "FOR=");
            List_InstName[0x0261] = new DeltaInstName(0x0261, "FOR>");
            List_InstName[0x0263] = new DeltaInstName(0x0263, "FOR<");
            List_InstName[0x0265] = new DeltaInstName(0x0265, "FOR<>");
            List_InstName[0x0267] = new DeltaInstName(0x0267, "FOR<=");
            List_InstName[0x0269] = new DeltaInstName(0x0269, "FOR>=");
            // The ?? keeps whatever a slot already holds. Slots 0x0101, 0x0103 and 0x0105 were
            // filled above with DEADD, DESUB and DEMUL, so those names stay; in this group only
            // 0x0102, 0x0104 and 0x0106 get new entries.
            List_InstName[0x0101] = List_InstName[0x0101] ?? new DeltaInstName(0x0101, "LDP");
            List_InstName[0x0102] = new DeltaInstName(0x0102, "LDF");
            List_InstName[0x0103] = List_InstName[0x0103] ?? new DeltaInstName(0x0103, "ANDP");
            List_InstName[0x0104] = new DeltaInstName(0x0104, "ANDF");
            List_InstName[0x0105] = List_InstName[0x0105] ?? new DeltaInstName(0x0105, "ORP");
            List_InstName[0x0106] = new DeltaInstName(0x0106, "ORF");
            List_InstName[0x0212] = new DeltaInstName(0x0212, "LD");
            List_InstName[0x0214] = new DeltaInstName(0x0214, "AND");
            List_InstName[0x0216] = new DeltaInstName(0x0216, "OR");
            List_InstName[0x0218] = new DeltaInstName(0x0218, "OUT");
            // Low codes such as these are also reached by the naming pass in Translate, which
            // looks up any unnamed unit whose Code lies in 0..0xFFF.
            List_InstName[0x0007] = new DeltaInstName(0x0007, "RST");
            List_InstName[0x000F] = new DeltaInstName(0x000F, "END");
        }

        /// <summary>
        /// 构造它。
        /// </summary>
        /// <param name="_filename">PLC文件的绝对路径。</param>
        public DeltaTranslator(string _filename)
        {
            // Only stores the path. The file is not opened until Translate, so an unreadable path
            // fails there, not here.
            this.filename = _filename;
        }

        /// <summary>
        /// 释放内存。
        /// </summary>
        public void Dispose()
        {
            // Clears only the stored path, since nothing else is held. A later Translate call
            // would pass null to File.Open, which throws.
            this.filename = null;
        }

        /// <summary>
        /// Path given to the constructor; null after Dispose.
        /// </summary>
        private string filename;
        /// <summary>
        /// 文件名称。
        /// </summary>
        public string FileName
        {
            get
            {
                return this.filename;
            }
        }

        /// <summary>
        /// 翻译成要求结果。
        /// </summary>
        /// <returns></returns>
        /// <exception cref="IOException">文件无法读取或写入时发生。</exception>
        public DeltaProject Translate()
        {

            // The whole file is read into memory, and bytes is then decoded in place.
            FileStream stream = null;
            byte[] bytes = null;
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another process has it
                // open for writing.
                stream = File.Open(this.filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                bytes = new byte[stream.Length];
                // One Read call fills the buffer, which is sized from the stream length at open
                // time.
                stream.Read(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closing in finally releases the handle whether or not the read threw.
                if (stream != null)
                {
                    stream.Close();
                }
            }

            // The header word at offsets 12 and 13, low byte first, gives the program size in
            // 4-byte steps. The program area is the len * 4 bytes starting at offset 256. For
            // example, bytes 0x10 and 0x00 give len 16, so the area is offsets 256 through 319.
            int len = bytes[12] + (bytes[13] * 256);
            // The single-byte XOR key comes from offset 86, so the file must hold at least 87
            // bytes before any decoding starts.
            byte key = bytes[86];
            // First scheme: XOR every byte of the program area with the key. The loop stops early
            // if the area runs past the end of the file.
            for (int i = 256; i < (256 + (len * 4)); i++)
            {
                if (i >= bytes.Length) break;
                bytes[i] ^= key;
            }
            // The first scheme is accepted only when the last 16 bytes of the program area then
            // all read 0xFF. The first byte that is not 0xFF clears the flag and ends the check.
            bool flagTune = true;
            for (int i = 256 + (len * 4) - 16; i < 256 + (len * 4); i++)
            {
                if (bytes[i] != 0xff) flagTune = false;
                if (!flagTune) break;
            }
            if (!flagTune)
            {
                // Second scheme: XOR with the key again to restore the raw byte, then XOR with one
                // of the four bytes at offsets 0x5E to 0x61, chosen by the low two bits of the
                // offset. Those four bytes lie below offset 256, so the loop never changes them.
                // For example, offset 258 has i & 3 equal to 2 and uses the byte at 0x60.
                for (int i = 256; i < (256 + (len * 4)); i++)
                {
                    if (i >= bytes.Length) break;
                    bytes[i] ^= key;
                    bytes[i] ^= bytes[0x5e + (i & 3)];
                }
            }

            // Convert from this data into instructions ::
            IList<DeltaUnit> units = new List<DeltaUnit>();
            // The unit that operand text is appended to. Each new instruction or label word
            // replaces it, and the null checks below drop any operand that comes before the first
            // unit.
            DeltaUnit unit_latest = null;
            // ComplexArgument operands come as two words. True means the next such word is the
            // first of a pair.
            bool flagOdd = true;
            // Set by an E or F prefix word, which also stands in as the first word of a pair. The
            // next ComplexArgument word then completes an indexed operand instead of a plain one.
            bool flagE = false, flagF = false;
            // Argument kinds of the first and second word of the current pair. The start value
            // matters only until the first pair has been read.
            Enum_Delta4BitArgument arg_latest = Enum_Delta4BitArgument.Rect_DesideValue, barg_latest = Enum_Delta4BitArgument.Rect_DesideValue;
            // Bytes kept from the pair: the low and high byte of the first word, then the low and
            // high byte of the second word.
            byte bytea_latest = 0x00, byteb_latest = 0x00, bytebase = 0x00, bytebias = 0x00;
            // Words are read two bytes at a time, low byte first. Some branches advance i by a
            // further 2 to consume an instruction's extra word.
            for (int i = 256; i < 256 + (len * 4); i += 2)
            {
                byte b0 = bytes[i], b1 = bytes[i + 1];
                // A word of 0xFF 0xFF ends decoding before the area's nominal end.
                if (b0 == 0xff && b1 == 0xff) break;
                // Classifies the word by its high byte. The result is used only when that byte's
                // high nibble is not zero.
                Delta4BitInput input = List_4BitInput.FirstOrDefault(_input => _input.Assert(b1));
                // A zero high nibble marks a plain instruction word, whose low nibble and low byte
                // form a 12-bit code. For example, 0x28 then 0x00 give code 0x0028, which the
                // naming pass after the loop turns into MOV.
                if ((b1 & 0xf0) == 0)
                {
                    int position = b0 + (b1 & 0x0f) * 0x100;
                    // Timer and counter words are named at once and take the following word as
                    // their preset, so that word is never decoded as an instruction.
                    string instname = this.GetLabeledInstName(b0, b1);
                    unit_latest = new DeltaUnit(position);
                    units.Add(unit_latest);
                    if (!string.IsNullOrEmpty(instname))
                    {
                        unit_latest.Name = instname;
                        // Moves to the preset word; the loop's own i += 2 then steps past it.
                        i += 2;
                        b0 = bytes[i];
                        // b0 and b1 now hold the preset word. GetLabelArgument uses only b0.
                        b1 = bytes[i + 1];
                        string label_base = this.GetLabelArgument(instname, b0, b1);
                        unit_latest.Items.Add(label_base);
                    }
                    // Units left unnamed here keep only their code and are named after the loop.
                    continue;
                }
                switch (input.E)
                {
                    // Words of this class carry nothing of their own and are skipped.
                    case Enum_Delta4BitInput.ComplexHeader:
                        continue;
                    // Works like the plain instruction word, but the unit is marked as a pulse.
                    // GetLabeledInstName's pairs with high byte 0x10 give names ending in P, and
                    // GetLabelArgument returns null for those names.
                    case Enum_Delta4BitInput.PulsedComplexHeader:
                        {
                            int position = b0 + (b1 & 0x0f) * 0x100;
                            string instname = this.GetLabeledInstName(b0, b1);
                            unit_latest = new DeltaUnit(position);
                            unit_latest.IsPulse = true;
                            units.Add(unit_latest);
                            if (string.IsNullOrEmpty(instname))
                            {
                                continue;
                            }
                            unit_latest.Name = instname;
                            i += 2;
                            b0 = bytes[i];
                            b1 = bytes[i + 1];
                            string label_base = this.GetLabelArgument(instname, b0, b1);
                            unit_latest.Items.Add(label_base);
                            continue;
                        }
                    case Enum_Delta4BitInput.ComplexArgument:
                        // First word of a pair: its bytes and kind are held until the second word
                        // arrives, and nothing is emitted yet.
                        if (flagOdd)
                        {
                            Delta4BitArgument arg_type = List_4BitArgument.FirstOrDefault(_argtype => _argtype.Assert(b1));
                            bytea_latest = b0;
                            byteb_latest = b1;
                            arg_latest = arg_type.E;
                            // Flipping instead of setting means a prefix word between pairs also
                            // shifts the pair alignment.
                            flagOdd = !flagOdd;
                        }
                        else
                        {
                            // Definitions ::
                            Delta4BitArgument arg_type = List_4BitArgument.FirstOrDefault(_argtype => _argtype.Assert(b1));
                            // Second word of a pair: together with the held first word it yields
                            // one operand string.
                            bytebase = b0;
                            bytebias = b1;
                            barg_latest = arg_type.E;
                            flagOdd = !flagOdd;
                            // 如果是有阵列号的 ::
                            // Output arguments ::
                            if (flagE || flagF)
                            {
                                // A preceding E or F prefix makes this an indexed operand. E is
                                // chosen if both flags were set. Both flags are cleared before the
                                // null check, so they never carry over to the next operand even
                                // when this one is dropped.
                                char abcchr = flagE ? 'E' : 'F';
                                flagE = false;
                                flagF = false;
                                if (unit_latest == null) continue;
                                // Data-register case: the second word forms a 16-bit value whose
                                // low 7 bits extend the first word's low byte, and the result is
                                // halved. The index number is how far that value lies above
                                // 0x8600, in steps of 0x80. For example, first low byte 0x14 with
                                // second word 0x80 0x86 gives value 0x8680, register 0x14 / 2 = 10
                                // and index 1, so D10E1 after an E prefix.
                                if (arg_latest == Enum_Delta4BitArgument.Rect_D)
                                {
                                    // DF 寄存器 ::
                                    int xxx_a = bytebase + bytebias * 256;
                                    int xxx_b = bytea_latest + (xxx_a & 0x7f) * 256;
                                    int abcref = (xxx_a - 0x8600) / 0x80;
                                    xxx_b /= 2;
                                    unit_latest.Items.Add($"D{xxx_b}{abcchr}{abcref}");
                                }
                                else
                                {
                                    // Deciding need D or AB points ::
                                    Delta4BitValue abasis = List_4BitValue.FirstOrDefault(_bas => _bas.Assert(bytebase));
                                    // Other devices: the kind comes from the second word's low
                                    // byte. The number is the first word's low byte plus GetIndex
                                    // of that byte times 0x100. The index number is half of that
                                    // byte's high nibble, so a high nibble of 4 gives index 2.
                                    int xxx = bytea_latest + abasis.GetIndex(bytebase) * 0x100;
                                    int abcref = ((bytebase >> 4) & 0x0f) / 2;
                                    // X and Y numbers go through SXY.ToSource before printing;
                                    // every other kind prints its number in decimal.
                                    if (abasis.E == Enum_Delta4BitValue.X || abasis.E == Enum_Delta4BitValue.Y)
                                    {
                                        unit_latest.Items.Add($"{abasis.E.ToString()}{SXY.ToSource(xxx)}{abcchr}{abcref}");
                                    }
                                    else
                                    {
                                        unit_latest.Items.Add($"{abasis.E.ToString()}{xxx}{abcchr}{abcref}");
                                    }
                                }
                                continue;
                            }
                            // Without a prefix, the second word's own kind decides how the pair is
                            // printed.
                            switch (barg_latest)
                            {
                                case Enum_Delta4BitArgument.Rect_DesideValue:
                                    if (unit_latest == null) continue;
                                    // Decimal constant from the two low bytes, first word low:
                                    // 0x10 then 0x27 gives 0x2710, printed as K10000.
                                    if (arg_latest == Enum_Delta4BitArgument.Rect_K)
                                    {
                                        int xxx = bytea_latest + bytebase * 0x100;
                                        unit_latest.Items.Add($"K{xxx}");
                                    }
                                    else if (arg_latest == Enum_Delta4BitArgument.Rect_TV)
                                    {
                                        // The same 16-bit value printed in hexadecimal after H, so
                                        // 0x2710 becomes H2710.
                                        int xxx = bytea_latest + bytebase * 0x100;
                                        unit_latest.Items.Add($"H{xxx:X}");
                                    }
                                    else if (arg_latest == Enum_Delta4BitArgument.Rect_D)
                                    {
                                        // A nonzero second low byte makes the pair one of the
                                        // numbered E or F registers in the range 0x016A to 0x0189.
                                        // Values outside that range emit nothing.
                                        if (bytebase > 0x00)
                                        {
                                            // 浮点数常量 ::
                                            int num = bytea_latest + bytebase * 0x100;
                                            if (num < 0x016a || num >= 0x018a) continue;
                                            // 362 is 0x016A, the start of the range. Offsets
                                            // divisible by 4 print F and the rest print E: 0x016A
                                            // gives F1, 0x016C gives E1, 0x016E gives F2, and the
                                            // top value 0x0189 gives E8.
                                            int num_ = num - 362;
                                            if ((num_ & 3) == 0) unit_latest.Items.Add($"F{1 + (num_ / 4)}");
                                            else unit_latest.Items.Add($"E{1 + ((num_ - 2) / 4)}");
                                        }
                                        else
                                        {
                                            // When the second low byte is zero, only two first
                                            // bytes are recognised: 0x38 for E0 and 0x3A for F0.
                                            // Any other byte adds nothing.
                                            if (bytea_latest == 0x38)
                                            {
                                                unit_latest.Items.Add("E0");
                                            }
                                            else if (bytea_latest == 0x3a)
                                            {
                                                unit_latest.Items.Add("F0");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Any other first-word kind is a plain device. The kind
                                        // comes from the second low byte, and the number is the
                                        // first low byte plus GetIndex times 0x100.
                                        Delta4BitValue type = List_4BitValue.FirstOrDefault(_bas => _bas.Assert(bytebase));
                                        int num = bytea_latest + type.GetIndex(bytebase) * 0x100;
                                        if (type.E == Enum_Delta4BitValue.X || type.E == Enum_Delta4BitValue.Y)
                                        {
                                            unit_latest.Items.Add($"{type.E.ToString()}{SXY.ToSource(num)}");
                                        }
                                        else
                                        {
                                            unit_latest.Items.Add($"{type.E.ToString()}{num}");
                                        }
                                    }
                                    break;
                                // Bit-word operand: only this branch reads the first word's high
                                // byte.
                                case Enum_Delta4BitArgument.Rect_BitWord:
                                    if (unit_latest == null) continue;
                                    {
                                        Delta4BitValue type = List_4BitValue.FirstOrDefault(_bas => _bas.Assert(bytebase));
                                        int num = bytea_latest + type.GetIndex(bytebase) * 0x100;
                                        // The low nibble of the first word's high byte becomes the
                                        // count printed after K and before the device. A nibble of
                                        // 4 gives K4 followed by the device name and number.
                                        int bias = byteb_latest & 0x0f;
                                        if (type.E == Enum_Delta4BitValue.X || type.E == Enum_Delta4BitValue.Y)
                                        {
                                            unit_latest.Items.Add($"K{bias}{type.E.ToString()}{SXY.ToSource(num)}");
                                        }
                                        else
                                        {
                                            unit_latest.Items.Add($"K{bias}{type.E.ToString()}{num}");
                                        }
                                    }
                                    break;
                                // These kinds take their text prefix from the second word's kind,
                                // not the first.
                                case Enum_Delta4BitArgument.Rect_TV:
                                case Enum_Delta4BitArgument.Rect_CV:
                                case Enum_Delta4BitArgument.Rect_D:
                                    if (unit_latest == null) continue;
                                    {
                                        // arg_type is the second word's classifier. The 16-bit
                                        // value of the two low bytes is halved, so 0x14 then 0x00
                                        // give 10. An empty prefix emits nothing.
                                        string str = arg_type.GetBaseName();
                                        int num = bytea_latest + bytebase * 0x100;
                                        num /= 2;
                                        if (string.IsNullOrEmpty(str)) continue;
                                        unit_latest.Items.Add(str + num.ToString());
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    // E prefix word: it is stored as the first word of a pair with flagOdd
                    // flipped, and flagE makes the next second word complete an indexed operand.
                    case Enum_Delta4BitInput.E:
                        {
                            // The kind is taken from the prefix word's own high byte and later
                            // decides whether the indexed operand is printed as a data register or
                            // another device.
                            Delta4BitArgument arg_type = List_4BitArgument.FirstOrDefault(_argtype => _argtype.Assert(b1));
                            bytea_latest = b0;
                            byteb_latest = b1;
                            arg_latest = arg_type.E;
                            flagOdd = !flagOdd;
                            flagE = true;
                        }
                        continue;
                    case Enum_Delta4BitInput.F:
                        {
                            // Special ::
                            Delta16BitSpecial special = List_16BitSpecial.FirstOrDefault(_sp => _sp.Assert(b0, b1));
                            // F-class words are matched on both bytes. The UnityFE kind acts like
                            // the E prefix but sets flagF; any other kind becomes a unit of its
                            // own, with the enum value as code and the enum name as name.
                            if (special.E == Enum_Delta16BitSpecial.UnityFE)
                            {
                                Delta4BitArgument arg_type = List_4BitArgument.FirstOrDefault(_argtype => _argtype.Assert(b1));
                                bytea_latest = b0;
                                byteb_latest = b1;
                                arg_latest = arg_type.E;
                                flagOdd = !flagOdd;
                                flagF = true;
                            }
                            else
                            {
                                // This unit replaces unit_latest, so later operands attach to it.
                                unit_latest = new DeltaUnit((int)special.E);
                                unit_latest.Name = special.E.ToString();
                                units.Add(unit_latest);
                            }
                        }
                        continue;
                    case Enum_Delta4BitInput.Pointer:
                        {
                            int basis = (b1 & 0x0f) - 8;
                            if (basis >= 0)
                            {
                                int indexz = b0 + basis * 0x100;
                                // Labels get code 0 and the name LBL. The routine pass below reads
                                // their first item to open a subroutine or interrupt routine.
                                unit_latest = new DeltaUnit(0);
                                unit_latest.Name = "LBL";
                                unit_latest.Items.Add($"I{indexz}");
                                units.Add(unit_latest);
                            }
                            else
                            {
                                int indexz = b0 + (b1 & 0x0f) * 0x100;
                                unit_latest = new DeltaUnit(0);
                                unit_latest.Name = "LBL";
                                unit_latest.Items.Add($"P{indexz}");
                                units.Add(unit_latest);
                            }
                        }
                        continue;
                    default:
                        {
                            // The remaining classes are instructions that carry their device in
                            // the same word. GetInstName decides the name, and words it gives no
                            // name to are dropped.
                            string instname = input.GetInstName(b0, b1);
                            if (!string.IsNullOrEmpty(instname))
                            {
                                // Deciding basises ::
                                Delta4BitValue basis = List_4BitValue.FirstOrDefault(_bas => _bas.Assert(b1));
                                // The device kind and the high part of its number both come from
                                // the high byte; the low byte is the rest of the number.
                                int indexz = b0 + basis.GetIndex(b1) * 0x100;
                                // These units are already named, so the naming pass after the loop
                                // leaves them alone.
                                unit_latest = new DeltaUnit(0);
                                unit_latest.Name = instname;
                                if(basis.E == Enum_Delta4BitValue.X || basis.E == Enum_Delta4BitValue.Y)
                                    unit_latest.Items.Add($"{basis.E.ToString()}{SXY.ToSource(indexz)}");
                                else
                                    unit_latest.Items.Add($"{basis.E.ToString()}{indexz}");
                                units.Add(unit_latest);
                            }
                        }
                        continue;
                }
            }
            // Naming pass: each unit still without a name gets the table entry for its Code, when
            // that code is inside the table and the slot is not null. Other units stay nameless
            // but keep their place in the list.
            foreach (var u in units)
            {
                if(string.IsNullOrEmpty(u.Name) && u.Code >= 0 && u.Code < List_InstName.Count())
                {
                    var inst = List_InstName[u.Code];
                    if(inst != null)
                    {
                        u.Name = inst.Name;
                    }
                }
            }

            // Creating routines ::
            DeltaProject project = new DeltaProject();
            // Routine building walks the units once. The first END or FEND closes the main
            // routine; after that, each LBL opens a subroutine or interrupt routine that the next
            // SRET or IRET closes.
            DeltaRoutine routine = null;
            bool flag_main = true;
            bool flag_sbr = false, flag_int = false;
            // start is the first unit of the routine being gathered. temp is the label number that
            // becomes a subroutine's ID, and -1 when there is none.
            int start = 0, temp = -1;
            for (int i = 0; i < units.Count(); i++)
            {
                unit_latest = units[i];
                switch (unit_latest?.Name)
                {
                    case "END":
                    case "FEND":
                        // The closing END or FEND is left out of the routine. An END at the very
                        // start of the span is skipped, so the main routine stays open for a later
                        // one. Once the main routine is closed, these names no longer act.
                        if (start >= i || !flag_main) break;
                        // Main routine build ::
                        routine = this.MakeRoutine(units, start, i - start);
                        // The main routine always gets ID 0.
                        routine.E = Enum_DeltaRoutine.Main;
                        routine.ID = 0;
                        project.Routines.Add(routine);
                        temp = -1;
                        start = i + 1;
                        flag_main = false;
                        break;
                    case "SRET":
                    case "IRET":
                        // Closes only an open subroutine or interrupt routine that holds at least
                        // one unit. The SRET or IRET itself is left out, and the unit after it
                        // becomes the new start.
                        if (start >= i || (!flag_sbr && !flag_int)) break;
                        // Subroutine build ::
                        routine = this.MakeRoutine(units, start, i - start);
                        // Each LBL sets at most one of the two flags. If both were set, Int would
                        // win because it is assigned last.
                        if (flag_sbr)
                        {
                            routine.E = Enum_DeltaRoutine.Sbr;
                        }
                        if (flag_int)
                        {
                            routine.E = Enum_DeltaRoutine.Int;
                        }
                        // The ID is the Index that DeltaValue parsed from the opening LBL.
                        routine.ID = temp;
                        project.Routines.Add(routine);
                        temp = -1;
                        start = i + 1;
                        flag_sbr = flag_int = false;
                        break;
                    case "LBL":
                        // A label opens a routine only between routines; labels inside the main
                        // routine or an open subroutine stay ordinary units. Units after a closing
                        // mark and before the next label belong to no routine, because start has
                        // already moved past them.
                        if (!flag_main && !flag_sbr && !flag_int)
                        {
                            // DeltaValue parses the label text, such as P12, and its kind chooses
                            // subroutine or interrupt. A kind that is neither leaves both flags
                            // clear but still moves start.
                            DeltaValue value = new DeltaValue(unit_latest.Items[0]);
                            if (value.E == Enum_DeltaValue.P) flag_sbr = true;
                            if (value.E == Enum_DeltaValue.I) flag_int = true;
                            temp = value.Index;
                            // Gathering starts after the label, so the LBL unit itself is not part
                            // of the routine.
                            start = i + 1;
                        }
                        break;
                    default:
                        break;
                }
            }

            // 终末标签的主程序或子程序 ::
            if (start < units.Count() & flag_main)
            {
                // Units left after the loop: if no END or FEND ever closed the main routine,
                // everything from start onward becomes the main routine with ID 0.
                routine = this.MakeRoutine(units, start, units.Count() - start);
                routine.E = Enum_DeltaRoutine.Main;
                routine.ID = 0;
                project.Routines.Add(routine);
                temp = -1;
                start = units.Count();
                flag_main = false;
            }
            // If the last subroutine or interrupt routine had no SRET or IRET, the remaining units
            // become that routine, with the label number as its ID.
            if (start < units.Count() && flag_sbr | flag_int)
            {
                routine = this.MakeRoutine(units, start, units.Count() - start);
                if (flag_sbr)
                {
                    routine.E = Enum_DeltaRoutine.Sbr;
                }
                if (flag_int)
                {
                    routine.E = Enum_DeltaRoutine.Int;
                }
                routine.ID = temp;
                project.Routines.Add(routine);
                temp = -1;
                start = units.Count();
                flag_sbr = flag_int = false;
            }

            return project;
        }

        /// <summary>
        /// Puts units[start] through units[start + count - 1] into a single network of a new
        /// routine. The unit objects themselves are shared with the list passed in. The caller
        /// keeps start + count within the list, and E and ID are set by the caller.
        /// </summary>
        protected DeltaRoutine MakeRoutine(IList<DeltaUnit> units, int start, int count)
        {
            DeltaRoutine routine = new DeltaRoutine();
            DeltaNetwork network = new DeltaNetwork();
            routine.Networks.Add(network);
            for (int i = start; i < start + count; i++)
            {
                network.Units.Add(units[i]);
            }
            return routine;
        }

        /// <summary>
        /// Recognises the six timer and counter words by their exact byte pair. From the plain
        /// instruction branch only high byte 0x00 arrives, so only TMR, CNT and DCNT can match
        /// there; the 0x10 pairs give the names ending in P.
        /// </summary>
        protected string GetLabeledInstName(byte b0, byte b1)
        {
            if (b0 == 0x03 && b1 == 0x00)
            {
                return "TMR";
            }
            if (b0 == 0x05 && b1 == 0x00)
            {
                return "CNT";
            }
            if (b0 == 0x06 && b1 == 0x00)
            {
                return "DCNT";
            }
            if (b0 == 0x03 && b1 == 0x10)
            {
                return "TMRP";
            }
            if (b0 == 0x05 && b1 == 0x10)
            {
                return "CNTP";
            }
            if (b0 == 0x06 && b1 == 0x10)
            {
                return "DCNTP";
            }
            return null;
        }

        /// <summary>
        /// Prints the preset word's low byte in decimal after TV for timers or CV for both counter
        /// names, so 0x05 gives TV5. The high byte is not used, and every other name returns null.
        /// </summary>
        protected string GetLabelArgument(string instname, byte b0, byte b1)
        {
            switch (instname)
            {
                case "TMR":
                    return "TV" + b0;
                case "CNT":
                    return "CV" + b0;
                case "DCNT":
                    return "CV" + b0;
                default:
                    return null;
            }
        }
    }
}
