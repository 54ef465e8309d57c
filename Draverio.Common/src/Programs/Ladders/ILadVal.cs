/*
 * Declares one value cell of a ladder unit: its Parent unit, its ILadValType, its network
 * assignment (NetKey), its text and any syntax error. It also renders itself as C code. Most C
 * methods come as a Simu and Final twin, matching CTypeSimu and CTypeFinal on ILadUnitType. Their
 * overloads let a caller substitute a data type or C parameter slot for the cell's own. Cells can
 * be compared for sorting and raise property-change notifications for binding.
 */
using Enum_ILadValType = Draverio.Common.Programs.Ladders.Enum_ILadValType;
using Enum_ILadValTypeEx = Draverio.Common.Programs.Ladders.Enum_ILadValTypeEx;

using System;
using System.ComponentModel;

using Draverio.Common;
using Draverio.Common.Mains.Monitor;

using Draverio.Common.Programs.FBDs;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>回路元素</summary>
	public interface ILadVal
		: IDisposable, IMonitorViewportElement
		, IComparable, INotifyPropertyChanging, INotifyPropertyChanged
		, IComparable<ILadVal>

	{
		/// <summary>回路部品である。</summary>
		ILadUnit Parent { get; set; }
		/// <summary>識別子</summary>
		int ID { get; set; }
		/// <summary>取扱説明書</summary>
		ILadValType Type { get; set; }
		/// <summary>割り当て</summary>
		IValNetKey NetKey { get; set; }
		/// <summary>構文上のエラー</summary>
		Values.IValError Error { get; set; }
		/// <summary>文字</summary>
		string Text { get; set; }
		/// <summary>表示名参照</summary>
		string ShowName { get; }
		/// <summary>表示値参照</summary>
		string ShowValue { get; set; }
		/// <summary>コメント参照</summary>
		string Comment { get; }
		/// <summary>ラベル参照</summary>
		string Label { get; }
		/// <summary>新しい筒</summary>
		ILadUnitCPara NewCPara { get; set; }
		/// <summary>ＦＢＤ字環</summary>
		IFbdVal FbdVal { get; set; }
		/// <summary>時間を進める。</summary>
		/// <param name="v0">前回値</param>
		/// <param name="v1">新規値</param>
		void Step(ILadVal v0, ILadVal v1);
		/// <summary>定数である。</summary>
		bool IsConst { get; }
		/// <summary>文字記述あり</summary>
		bool IsConstString { get; }
		/// <summary>ワード型からビット型に変わるのは可能か否か</summary>
		bool IsWordBit { get; }
		/// <summary>ビット型からワード型に変わるのは可能か否か</summary>
		bool IsBitWord { get; }
		/// <summary>見本表示である。</summary>
		bool IsDemo{ get; set; }
		/// <summary>Ｃ変数で未定義値に相当する文字列とするのが適正か否か</summary>
		bool IsNull { get; }
		/// <summary>関数又は回路の出揃った回路図稼働特性において引数セルである。</summary>
		bool IsArgument { get; }

		/// <summary>Ｃコードでリードする式を得る。</summary>
		string ToCRead(Values.IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu);
		/// <summary>Ｃコードで型式を得る。</summary>
		string ToCSimuType();
		/// <summary>
		/// Final-build counterpart of ToCSimuType.
		/// </summary>
		string ToCFinalType();
		string ToCSimuRead();
		string ToCSimuRead_PreviewWork();
		string ToCSimuRead_FinishWork();
		/// <summary>
		/// Overloads taking _newdat, _newcpara or both let the caller supply a data type or C
		/// parameter slot other than the cell's own. The Final set below repeats the same shapes.
		/// </summary>
		string ToCSimuRead(ILadUnitCPara _newcpara);
		string ToCSimuRead(Values.IValDataType _newdat);
		string ToCSimuRead(Values.IValDataType _newdat, ILadUnitCPara _newcpara);
		string ToCFinalRead();
		string ToCFinalRead_PreviewWork();
		string ToCFinalRead_FinishWork();
		string ToCFinalRead(ILadUnitCPara _newcpara);
		string ToCFinalRead(Values.IValDataType _newdat);
		string ToCFinalRead(Values.IValDataType _newdat, ILadUnitCPara _newcpara);
		/// <summary>
		/// Every write overload has an out flag, and C# requires each implementation to assign it
		/// before returning, so callers can always read it after the call.
		/// </summary>
		string ToCSimuWrite(out bool iscall);
		string ToCSimuWrite(out bool _iscall, ILadUnitCPara _newcpara);
		string ToCSimuWrite(out bool iscall, Values.IValDataType _newdat);
		string ToCSimuWrite(out bool _iscall, Values.IValDataType _newdat, ILadUnitCPara _newcpara);
		/// <summary>
		/// The FD variants take no out flag and come only with a data-type overload, not a C
		/// parameter one.
		/// </summary>
		string ToCSimuWriteFD();
		string ToCSimuWriteFD(Values.IValDataType _newdat);
		string ToCFinalWrite(out bool iscall);
		string ToCFinalWrite(out bool _iscall, ILadUnitCPara _newcpara);
		string ToCFinalWrite(out bool iscall, Values.IValDataType _newdat);
		string ToCFinalWrite(out bool _iscall, Values.IValDataType _newdat, ILadUnitCPara _newcpara);
		string ToCFinalWriteFD();
		string ToCFinalWriteFD(Values.IValDataType _newdat);
		string ToCIndex();
		string ToCAddress(Values.IValDataType _newdat);
		string ToCSimuEnable();
		string ToCParas();
		/// <summary>現有再掌握を試みる。</summary>
		ILadUnitCPara Redist(ILadUnitCPara cpara);
		/// <summary>
		/// Typed reads of the cell, each mirrored at the end by an overload taking a defaultvalue
		/// of the same type.
		/// </summary>
		int GetInt();
		uint GetUInt();
		float GetFloat();
		string GetText();
		int GetInt(int defaultvalue);
		uint GetUInt(uint defaultvalue);
		float GetFloat(float defaultvalue);
	}
}
