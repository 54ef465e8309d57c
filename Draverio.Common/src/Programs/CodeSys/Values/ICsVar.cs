using Draverio.Common.Programs.CodeSys.Monitors;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.Values
{

    public interface ICsVar : INotifyPropertyChanged
    {
        Enum_CsVar E { get; }

        IPou OwnerPou { get; }

        string Name { get; set; }

        ICsDataType DataType { get; set; }

        string Initial { get; set; }

        IList<string> InitialMembers { get; }

        /// <summary>
        /// MemoryOffset is the place of the variable inside the memory of its owner.
        /// </summary>
        int MemoryOffset { get; set; }

        string CName { get; set; }

        string CType { get; set; }

        bool IsConstant { get; set; }

        bool IsRetain { get; set; }

        bool IsPersistant { get; set; }

        /// <summary>
        /// Static storage covers Global, Retain, Persistant, External and Instance, and local
        /// storage covers the POU variables.
        /// </summary>
        bool IsStaticStored();

        bool IsLocalStored();

        /// <summary>
        /// Each variable holds the monitor object that shows its live value.
        /// </summary>
        ICsMonitorObject Monitor { get; }

    }

    public enum Enum_CsDataType
    {
        // 标准主类型		Synonym		最大位数		范围		是按位：	是唯一的类型
        BOOL,	//	boolean			1		false (0) or true ( ≠ 0 )			true
        BYTE,	//	bit_string, unsigned char type	8 = 1 byte		0 ... FFh			true
        WORD,	//	bit_string, unsigned octet order type	16 = 2 bytes		0 ... FFFFh			true
        DWORD,	//	bit_string, unsigned quad octet order type	32 = 4 bytes		0 ... FFFF_FFFFh			true
        LWORD,	//	bit_string, unsigned octet order 8 type	64 		0 ... FFFF_FFFF_FFFF_FFFFh			true

        SINT,	//	signed char type	8,1 byte		-128 ... 127			false
        USINT,	//	unsigned char type	8,1 byte		0 ... 255			false
        INT,	//	signed octet order type	16,2 bytes		-32768 ... 32767			false
        UINT,	//	unsigned octet order type	16,2 bytes		0 ... 65535			false
        DINT,	//	signed quad octet order type	32,4 bytes		-2147483648 ... 2147483647			false
        UDINT,	//	unsigned quad octet order type	32,4 bytes		0 ... 4294967295			false
        LINT,	//	signed octet order 8 type	64		-2^63 ... 2^63-1			false
        ULINT,	//	unsigned octet order 8 type	64		0 ...	2^64-1			false

        REAL,	//	IEC 559 (IEEE 754) 32 bit	32,4 bytes		1.175494E-38 ... 3.402823E+38			false
        LREAL,	//	IEC 559 (IEEE 754) 64 bit	64		2.2250738585072016E-308 ... 1.7976931348623157E+308			false

        TIME,	//	duration	32,4 bytes		T#-24d20h31m23s648ms ... T#24d20h31m23s647ms			false
        /// <summary>
        /// The byte sizes in the table decide MemoryOccupied; DATE is listed as 2 bytes, unlike the
        /// other 4-byte time types.
        /// </summary>
        DATE,	//	calendar date	16,2 bytes		D#1970-01-01 ... D#2106-02-06			false
        TIME_OF_DAY,	//	time of day	32,4 bytes		TOD#0:0:0.0 ... TOD#23:59:59.999			false
        DATE_AND_TIME,	//	date and time	32,4 bytes		DT#1970-01-01-0:0:0 ... DT#2106-02-06-6:28:15			false

        // 标准大型类型		Synonym		最大位数，范围是动态的
        STRING,	//	single-byte character string		最多255 characters			false

        // 自定義大型類型		Synonym		最大位数，范围是动态的
        BLOCK,	//	block type
        ANY,
        VOID,
        DTNone,
        Unknown,
        FromLibStd,
        __NULL,
    }

    public enum Enum_CsVar
    {
        #region 静态存储
        /// <summary>
        /// Globals中的
        /// </summary>
        Global,
        #endregion

        #region 局变表外的
        /// <summary>
        /// 输入
        /// </summary>
        In,

        /// <summary>
        /// 输出
        /// </summary>
        Out,

        /// <summary>
        /// 输入输出
        /// </summary>
        InOut,

        /// <summary>
        /// 局部
        /// </summary>
        Local,

        /// <summary>
        /// Temp is kept with the locals but is not kept from one call to the next.
        /// </summary>
        Temp,
        #endregion

        /// <summary>
        /// Static is placed between the regions, so its storage group is not marked by them.
        /// </summary>
        Static,

        #region 静态存储
        External,

        Instance,

        /// <summary>
        /// 掉电存储
        /// </summary>
        Retain,

        /// <summary>
        /// 永久存储
        /// </summary>
        Persistant,
        #endregion

        /// <summary>
        /// 硬件地址绑定
        /// </summary>
        Config,

        /// <summary>
        /// 常量
        /// </summary>
        Constant,

        #region 结构体
        /// <summary>
        /// 结构体成员变量
        /// </summary>
        Member,
        #endregion

        A,
        TR,
        FB_INSTANCE,
        PROG_INSTANCE,
        InputConst,
        Return,
        __NONE,
        // Short names of the VAR sections (027 analyzer) and names 025 uses
        I = In, O = Out, IO = InOut,
        VarInput = In, VarOutput = Out,
        INPUT = In, Input = In, OUTPUT = Out, Output = Out, INOUT = InOut, In_Out = InOut,
    }
}
