/*
 * Wraps a real ladder unit so that a list of virtual values can stand in as its values. Read-only
 * ILadUnit members are forwarded to the wrapped unit. Interface setters discard what they are
 * given. HasEx is forced to false. The values are indexed through IQList; the EN value is held
 * apart from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Langs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Simulate.Breakpoints;

namespace Draverio.Core.DirectlyAsse.STs
{
	public partial class DAStVirtualLadUnit
		: ILadUnit
		, IQList<ILadVal>
	{
		private ILadUnit unit;
		private DAStVirtualLadVal en;
		/// <summary>
		/// These are the values IQList exposes by position. EN is not part of this list or of its
		/// count.
		/// </summary>
		private List<DAStVirtualLadVal> items;
		public DAStVirtualLadUnit( ILadUnit _unit )
		{
			unit = _unit;
			en = null;
			items = new List<DAStVirtualLadVal>();
		}
		public ILadUnit Unit
		{
			get { return unit; }
			set { unit = value; }
		}
		public DAStVirtualLadVal EN
		{
			get { return en; }
			set { en = value; }
		}
		public IList< DAStVirtualLadVal > Items
		{
			get { return items; }
		}
		int IQList<ILadVal>.Count
		{
			get { return items.Count(); }
		}
		ILadVal IQList<ILadVal>.this[ int id ]
		{
			// An out-of-range id returns null instead of throwing; for example, id 3 on a two-item
			// list gives null.
			get { return items == null || id < 0 || id >= items.Count() ? null : items[ id ]; }
		}
		ILadUnitType ILadUnit.Type
		{
			// Null-conditional access lets these four members return null when no unit is wrapped,
			// and their setters drop the value.
			get { return Unit?.Type; }
			set { }
		}
		ILadNet ILadUnit.Parent
		{
			get { return Unit?.Parent; }
			set { }
		}
		IStlUnit ILadUnit.StlUnit
		{
			get { return Unit?.StlUnit; }
			set { }
		}
		IFbdUnit ILadUnit.FbdUnit
		{
			get { return Unit?.FbdUnit; }
			set { }
		}
		bool ILadUnit.HasEx { get { return false; } }
		/// <summary>
		/// Unlike the members above, these dereference Unit directly, so they throw
		/// NullReferenceException if no unit is wrapped.
		/// </summary>
		bool ILadUnit.IsHLine { get { return Unit.IsHLine; } }
		bool ILadUnit.IsVLine { get { return Unit.IsVLine; } }
		bool ILadUnit.IsOutput { get { return Unit.IsOutput; } }
		bool ILadUnit.IsInput { get { return Unit.IsInput; } }
		bool ILadUnit.IsPlsId { get { return Unit.IsPlsId; } }
		bool ILadUnit.IsModbusId { get { return Unit.IsModbusId; } }
		bool ILadUnit.IsMCId { get { return Unit.IsMCId; } }
		bool ILadUnit.IsLabel { get { return Unit.IsLabel; } }
		bool ILadUnit.IsLadBlock { get { return Unit.IsLadBlock; } }
		bool ILadUnit.IsPlsTable { get { return Unit.IsPlsTable; } }
		bool ILadUnit.IsAtch { get { return Unit.IsAtch; } }
		int ILadUnit.PlsId { get { return Unit.PlsId; } set { } }
		int ILadUnit.ModbusId { get { return Unit.ModbusId; } set { } }
		int ILadUnit.AtchId { get { return Unit.AtchId; } set { } }
		int ILadUnit.MCId { get { return Unit.MCId; } set { } }
		bool ILadUnit.IsOn { get { return Unit.IsOn; } }
		bool ILadUnit.IsRisingEdge { get { return Unit.IsRisingEdge; } set { } }
		bool ILadUnit.IsUsed { get { return Unit.IsUsed; } }
		void IDisposable.Dispose() { }
	}
}
