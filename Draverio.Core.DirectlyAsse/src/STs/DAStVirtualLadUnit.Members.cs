/*
 * Implements the ILadUnit and serialization members of DAStVirtualLadUnit by forwarding each one
 * to the wrapped Unit through null-conditional calls. Every setter here is empty, so a write
 * through these interfaces changes neither this object nor the wrapped unit. When Unit is null,
 * the getters fall back to fixed defaults and the forwarded methods do nothing. Only
 * CommentableChildren, Clone and Load work on the virtual unit's own items.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Compile;
using Draverio.Common.Langs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Simulate.Breakpoints;

namespace Draverio.Core.DirectlyAsse.STs
{
	/// <summary>
	/// The rest of the unit an ST call stands in for: what belongs to the unit itself (place,
	/// errors, extension, ids, code of the C compilers, saving) is the wrapped unit's; the
	/// operands are the virtual values in registers. The virtual unit is in no network, so there
	/// is nothing of its own to repair or rebuild.
	/// </summary>
	public partial class DAStVirtualLadUnit
	{
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		ILadError ILadUnit.Error { get { return Unit?.Error; } set { } }
		int ILadUnit.X { get { return Unit?.X ?? 0; } set { } }
		int ILadUnit.Y { get { return Unit?.Y ?? 0; } set { } }
		/// <summary>
		/// Width and Height default to 1, not 0, when there is no wrapped unit.
		/// </summary>
		int ILadUnit.Width { get { return Unit?.Width ?? 1; } set { } }
		int ILadUnit.Height { get { return Unit?.Height ?? 1; } set { } }
		int ILadUnit.Tick0 { get { return Unit?.Tick0 ?? 0; } set { } }
		int ILadUnit.Tick1 { get { return Unit?.Tick1 ?? 0; } set { } }
		ILadEx ILadUnit.Ex { get { return Unit?.Ex; } set { } }
		ILadExError ILadUnit.ExError { get { return Unit?.ExError; } set { } }
		int ILadUnit.OutputColumn { get { return Unit?.OutputColumn ?? 0; } }
		bool ILadUnit.IsGMId { get { return Unit?.IsGMId ?? false; } }
		int ILadUnit.GMId { get { return Unit?.GMId ?? 0; } set { } }
		int ILadUnit.GMIdSpan { get { return Unit?.GMIdSpan ?? 0; } }
		/// <summary>
		/// Comments attach to this unit's own items, not to the wrapped unit's values.
		/// </summary>
		IEnumerable<ILadVal> ILadUnit.CommentableChildren { get { return items; } }
		double ILadUnit.CommentHeight { get { return 0; } }
		string ILadUnit.GetCenterString() { return Unit?.GetCenterString() ?? string.Empty; }
		int ILadUnit.LID0 { get { return Unit?.LID0 ?? 0; } set { } }
		int ILadUnit.LID1 { get { return Unit?.LID1 ?? 0; } set { } }
		int ILadUnit.BPID { get { return Unit?.BPID ?? 0; } set { } }
		ISimulateBreakpoint ILadUnit.Breakpoint { get { return Unit?.Breakpoint; } set { } }
		int ILadUnit.CountEA { get { return Unit?.CountEA ?? 0; } }
		ILadEA ILadUnit.GetEA(int id) { return Unit?.GetEA(id); }
		/// <summary>
		/// Without a wrapped unit, PositionPreferred is the enum's default value.
		/// </summary>
		Enum_LadPositionPreferred ILadUnit.PositionPreferred { get { return Unit?.PositionPreferred ?? default(Enum_LadPositionPreferred); } set { } }
		void ILadUnit.InitGtxSimu(ICGlobalContext gtx) { Unit?.InitGtxSimu(gtx); }
		void ILadUnit.InitGtxFinal(ICGlobalContext gtx) { Unit?.InitGtxFinal(gtx); }
		void ILadUnit.InitLtxSimu(ICLocalContext ltx) { Unit?.InitLtxSimu(ltx); }
		void ILadUnit.InitLtxFinal(ICLocalContext ltx) { Unit?.InitLtxFinal(ltx); }
		void ILadUnit.ToCSimu(ICCodeBuilder cb) { Unit?.ToCSimu(cb); }
		void ILadUnit.ToCFinal(ICCodeBuilder cb) { Unit?.ToCFinal(cb); }
		ILadValType ILadUnit.CreateValType(Enum_IValDataType edata, params string[] instances) { return Unit?.CreateValType(edata, instances); }
		ILadValType ILadUnit.CreateValType(Enum_ILadValType e, Enum_IValDataType edata, string[] instances, string name, LangText fullname, LangText description, bool canread, bool canwrite)
		{
			return Unit?.CreateValType(e, edata, instances, name, fullname, description, canread, canwrite);
		}
		ILadVal ILadUnit.CreateVal(ILadValType valtype) { return Unit?.CreateVal(valtype); }
		/// <summary>
		/// The clone wraps the same Unit and holds the same item references instead of copies of
		/// them. _parent is not used.
		/// </summary>
		ILadUnit ILadUnit.Clone(ILadNet _parent)
		{
			var that = new DAStVirtualLadUnit(Unit) { EN = EN };
			that.items.AddRange(items);
			return that;
		}
		/// <summary>
		/// Loading from another virtual unit takes over its wrapped unit, EN and items. Loading
		/// from any other unit wraps that unit itself, sets EN to null and leaves no items.
		/// </summary>
		void ILadUnit.Load(ILadUnit that)
		{
			var v = that as DAStVirtualLadUnit;
			unit = v != null ? v.Unit : that;
			en = v?.EN;
			items.Clear();
			if (v != null) items.AddRange(v.items);
		}
		void ILadUnit.AnothorRepair() { }
		void ILadUnit.OtherCorpoStylelize() { }
		void ILadUnit.Rebuild() { }
		/// <summary>
		/// Only the wrapped unit is written or read; the virtual items are not saved, and with no
		/// wrapped unit nothing is written.
		/// </summary>
		void IBinaryObject.Save(BinaryWriter bw) { Unit?.Save(bw); }
		void IBinaryObject.Load(BinaryReader br) { Unit?.Load(br); }
		void IXmlObject.Save(XElement xe) { Unit?.Save(xe); }
		void IXmlObject.Load(XElement xe) { Unit?.Load(xe); }
	}
}
