/*
 * Supplies the ILadVal members of DAStVirtualLadVal that give it no text and no C code. Every ToC
 * method and GetText return an empty string, the write methods set iscall to false, and the
 * numeric getters return 0 or the default they are given. The plain properties are
 * auto-implemented, so they hold whatever callers assign, and ordering goes by VID.
 */
using System.ComponentModel;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.DirectlyAsse.STs
{
	/// <summary>
	/// The rest of a value an ST call hands a unit in a register: it has no text, no constant
	/// and no place in C code (the Thumb compiler loads and saves it through RID); values are
	/// ordered by their id.
	/// </summary>
	public partial class DAStVirtualLadVal
	{
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		IValNetKey ILadVal.NetKey { get; set; }
		IValError ILadVal.Error { get; set; }
		/// <summary>
		/// Text always reads empty and a set is discarded, unlike the properties around it, which
		/// keep the assigned value.
		/// </summary>
		string ILadVal.Text { get { return string.Empty; } set { } }
		string ILadVal.ShowValue { get; set; }
		ILadUnitCPara ILadVal.NewCPara { get; set; }
		IFbdVal ILadVal.FbdVal { get; set; }
		/// <summary>
		/// Private backing for the monitor Tick below; despite its name it is a property of this
		/// class, not an interface.
		/// </summary>
		int IMonitorTick { get; set; }
		int Draverio.Common.Mains.Monitor.IMonitorViewportElement.Tick { get { return IMonitorTick; } set { IMonitorTick = value; } }
		/// <summary>
		/// Step ignores both values and changes nothing.
		/// </summary>
		void ILadVal.Step(ILadVal v0, ILadVal v1) { }
		void System.IDisposable.Dispose() { }
		/// <summary>
		/// Two virtual values compare by VID, so VID 3 against VID 5 gives a negative result. Any
		/// other object, null included, gives -1, which puts this value first.
		/// </summary>
		int System.IComparable.CompareTo(object obj) { return obj is DAStVirtualLadVal v ? VID.CompareTo(v.VID) : -1; }
		/// <summary>
		/// The generic comparison follows the same rule.
		/// </summary>
		int System.IComparable<ILadVal>.CompareTo(ILadVal other) { return other is DAStVirtualLadVal v ? VID.CompareTo(v.VID) : -1; }
		string ILadVal.ToCRead(IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu) { return string.Empty; }
		string ILadVal.ToCSimuType() { return string.Empty; }
		string ILadVal.ToCFinalType() { return string.Empty; }
		string ILadVal.ToCSimuRead() { return string.Empty; }
		string ILadVal.ToCSimuRead_PreviewWork() { return string.Empty; }
		string ILadVal.ToCSimuRead_FinishWork() { return string.Empty; }
		string ILadVal.ToCSimuRead(ILadUnitCPara _newcpara) { return string.Empty; }
		string ILadVal.ToCSimuRead(IValDataType _newdat) { return string.Empty; }
		string ILadVal.ToCSimuRead(IValDataType _newdat, ILadUnitCPara _newcpara) { return string.Empty; }
		string ILadVal.ToCFinalRead() { return string.Empty; }
		string ILadVal.ToCFinalRead_PreviewWork() { return string.Empty; }
		string ILadVal.ToCFinalRead_FinishWork() { return string.Empty; }
		string ILadVal.ToCFinalRead(ILadUnitCPara _newcpara) { return string.Empty; }
		string ILadVal.ToCFinalRead(IValDataType _newdat) { return string.Empty; }
		string ILadVal.ToCFinalRead(IValDataType _newdat, ILadUnitCPara _newcpara) { return string.Empty; }
		/// <summary>
		/// With no C text to emit, every write overload sets its out flag to false, so it never
		/// reports a call.
		/// </summary>
		string ILadVal.ToCSimuWrite(out bool iscall) { iscall = false; return string.Empty; }
		string ILadVal.ToCSimuWrite(out bool _iscall, ILadUnitCPara _newcpara) { _iscall = false; return string.Empty; }
		string ILadVal.ToCSimuWrite(out bool iscall, IValDataType _newdat) { iscall = false; return string.Empty; }
		string ILadVal.ToCSimuWrite(out bool _iscall, IValDataType _newdat, ILadUnitCPara _newcpara) { _iscall = false; return string.Empty; }
		string ILadVal.ToCSimuWriteFD() { return string.Empty; }
		string ILadVal.ToCSimuWriteFD(IValDataType _newdat) { return string.Empty; }
		string ILadVal.ToCFinalWrite(out bool iscall) { iscall = false; return string.Empty; }
		string ILadVal.ToCFinalWrite(out bool _iscall, ILadUnitCPara _newcpara) { _iscall = false; return string.Empty; }
		string ILadVal.ToCFinalWrite(out bool iscall, IValDataType _newdat) { iscall = false; return string.Empty; }
		string ILadVal.ToCFinalWrite(out bool _iscall, IValDataType _newdat, ILadUnitCPara _newcpara) { _iscall = false; return string.Empty; }
		string ILadVal.ToCFinalWriteFD() { return string.Empty; }
		string ILadVal.ToCFinalWriteFD(IValDataType _newdat) { return string.Empty; }
		string ILadVal.ToCIndex() { return string.Empty; }
		string ILadVal.ToCAddress(IValDataType _newdat) { return string.Empty; }
		string ILadVal.ToCSimuEnable() { return string.Empty; }
		string ILadVal.ToCParas() { return string.Empty; }
		/// <summary>
		/// The parameterless getters give zero, while the overloads below return the caller's
		/// default unchanged; for example, GetInt(7) gives 7.
		/// </summary>
		int ILadVal.GetInt() { return 0; }
		uint ILadVal.GetUInt() { return 0; }
		float ILadVal.GetFloat() { return 0; }
		string ILadVal.GetText() { return string.Empty; }
		int ILadVal.GetInt(int defaultvalue) { return defaultvalue; }
		uint ILadVal.GetUInt(uint defaultvalue) { return defaultvalue; }
		float ILadVal.GetFloat(float defaultvalue) { return defaultvalue; }
	}
}
