using System;
using Draverio.Common.Programs.Devices;
namespace Draverio.Common.Programs.Values
{
  ///<summary> 信号の種類を列挙します。 </summary>
	public enum Enum_IValBaseType
	{
		/// <summary>
		/// NULL is 0. The following members keep fixed numbers from 1 to 33.
		/// </summary>
		NULL = 0,
		X=1, Y=2, S=3, M=4, C=5, T=6, D=7, CV=8, TV=9,
		AI=10, AO=11, V=12, Z=13, K=14, H=15, LB=16,
		LW=17, LD=18, LF=19, SM=20, SD=21, FD=22, FSD=23,
		EX=24, EY=25, MD=26, GH=27, ER=28, EC=29, EP=30,
		EM=31, DM=32, ARG=33,
		W = 34,
		X2 = 35,
		// Kinds the monitor packages (035) have a code for.
		FastBit = 36, FastCoil = 37, FloatValueL = 38, FloatValueM = 39, MWord = 40, FastShort = 41,
		SMCoil_Power = 42, MMCoil_Power = 43, MMArray_Power = 44, OC_StringM = 45, SMArray_Power = 46,
		P = 47,
		// Kinds of the RT1061 and MC devices (030 ValBaseType, Device)
		RT1LI = 48, RT1LW = 49, RT2LW = 50, RT1LWD = 51,
		ZR = 52, R = 53, LZ = 54, SW = 55, SR = 56,
		// Register formats of the Modbus master table (030 ModbusItem)
		E = 57, EW = 58, BCD = 59, ASCII = 60,
		// 038 compiler back end: value areas of its memory map
		Int = 61, Bool = 62, Real = 63, Float = 64, Double = 65, CYC = 66, DEC = 67, DeviceVal = 68,
		DTW = 69, INW = 70, OTW = 71, RB_BOOL = 72, RB_INT32 = 73, RB_FLOAT = 74, RB_UINT32 = 75, ROM = 76,
		RAM = 77, TR = 78, TS = 79, UByte = 80, UInt16 = 81, UInt32 = 82, UWord = 83, VZ = 84, YCAN = 85,
		v0 = 86, vAddress = 87, vFloatDouble = 88, vS = 89, vVoMultidimensional = 90, vVz = 91, Ix_Injection = 92,
		Ix_OVERFLOW = 93,
		BIT = 94, BQV = 95, BTV = 96, BCV = 97, BMV = 98, INP = 99, PNT = 100,
		_vbp = 101, _vlp = 102, _vsp = 103, _vtp = 104,
		// The library's own and environment memory that 009's library memory editor leaves out
		Lib = 105, Env = 106,
		// 018: bit variables that the grid ladder editor's value box can only force
		BOOL_VAR = 107, BOOL_VDB = 108,
		// 010: the motion controller's Modbus areas (CommRunner's monitor packages and their addresses)
		L = 109, B = 110, I = 111, a = 112, b = 113, c = 114, d = 115, e = 116, f = 117, g = 118, i = 119,
		k = 120, l = 121, m = 122, n = 123, o = 124, p = 125, q = 126, r = 127, x = 128, z = 129,
		zBR = 130, zIGj = 131,
		// A named value (a label), which 034's find patterns tell apart from a register
		Label = 132,
	}
  ///<summary> 信号のデータの種類を列挙します。 </summary>
	public enum Enum_IValDataType
	{
		/// <summary>
		/// BOOL is 0. NULL has no set number and follows BYTE at 16.
		/// </summary>
		BOOL = 0,
		WORD=1, UWORD=2, DWORD=3, UDWORD=4, BCD=5, DBCD=6, FLOAT=7,
		HEX=8, DHEX=9, STRING=10, REALTIME=11, WEEKTIME=12, CLOCKTIME=13,
		CALENDAR=14, BYTE=15,
		NULL,
		X1,
		X4,
		DNIndirections, DIndexing,
		/// <summary>
		/// Any data type, and a comment-only argument (008 HSCS, ATCH)
		/// </summary>
		Any,
		Annotation,
		/// <summary>
		/// A 64-bit word (030 ValInfo)
		/// </summary>
		LWORD,
		// 038 compiler back end
		Double,
		Point,
		ENUM,
		WCHAR,
		TIME,
	}
	/// <summary>
	/// Describes one signal kind: the range of addresses it covers, its extended range and how its
	/// addresses are written.
	/// </summary>
	public interface IValBaseType : IComparable, IComparable<IValBaseType>
	{
    ///<summary> 信号の種類を、列挙型を通して示すプロパティです。 </summary>
		Enum_IValBaseType E { get; }
    ///<summary> 信号の説明文を、文字列を通して取得するプロパティです。 </summary>
		string Description { get; }
		/// <summary>
		/// NBase is the number base used when addresses are written as text.
		/// </summary>
		int NBase { get; }
		int NLess { get; }
		int Count { get; }
		int Start { get; }
		int End { get; }
		/// <summary>
		/// The extended range is checked separately by ContainEx.
		/// </summary>
		int EStart { get; }
		int EEnd { get; }
		int ECount { get; }
		bool IsConst { get; }
		bool IsIO { get; }
		bool IsTimer { get; }
		bool IsCounter { get; }
		bool IsLocal { get; }
		bool IsMC { get; }
		bool HasEx { get; }
		IValDataType DefaultDataType { get; }
    ///<summary> インデックス値を、アドレス番号の文字列に変換します。 </summary>
		string I2S(int idx);
    ///<summary> アドレス番号の文字列を、インデックス値に変換します。 </summary>
		int S2I(string text);
    ///<summary> 指定のインデックスが、このインスタンスに含まれるか判定します。 </summary>
		bool Contain(int idx);
		/// <summary>
		/// Returns whether the range of _count items starting at _index lies within this kind.
		/// </summary>
		bool Contain(int _index, int _count);
		bool ContainEx(int idx);
		bool ContainEx(int _index, int _count);
		bool IsSupportedInDevice(IDevice dev);
		string GetPhysicalAddress();
		string GetExtendAddress();
		string GetCV32Address();
	}
}
