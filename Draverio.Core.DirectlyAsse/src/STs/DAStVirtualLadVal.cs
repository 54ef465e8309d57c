/*
 * Represents a ladder value that belongs to a virtual unit. It is identified only by its VID, its
 * RID and its value type. Every ILadVal name, comment and label is empty, every flag is false, and
 * the interface setters ignore their input. For monitor display it hands out a placeholder store
 * built around itself.
 */
using System;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Langs;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.DirectlyAsse.STs
{
	public partial class DAStVirtualLadVal
		: ILadVal
		, IMonitorViewportElement
	{
		private DAStVirtualLadUnit parent;
		private int vid;
		private int rid;
		private ILadValType valtype;
		public DAStVirtualLadVal( DAStVirtualLadUnit _parent, int _vid, int _rid, ILadValType _valtype )
		{
			parent = _parent;
			vid = _vid;
			rid = _rid;
			valtype = _valtype;
		}
		public DAStVirtualLadUnit Parent
		{
			get { return parent; }
		}
		public int VID
		{
			get { return vid; }
		}
		public int RID
		{
			get { return rid; }
		}
		public ILadValType ValType
		{
			get { return valtype; }
		}
		ILadUnit ILadVal.Parent { get { return Parent; } set { } }
		/// <summary>
		/// ILadVal.ID reports the VID, not the RID. The setters on these members discard the value.
		/// </summary>
		int ILadVal.ID { get { return VID; } set { } }
		ILadValType ILadVal.Type { get { return ValType; } set { } }
		string ILadVal.ShowName { get { return string.Empty; } }
		string ILadVal.Comment { get { return string.Empty; } }
		string ILadVal.Label { get { return string.Empty; } }
		bool ILadVal.IsConst { get { return false; } }
		bool ILadVal.IsConstString { get { return false; } }
		bool ILadVal.IsWordBit { get { return false; } }
		bool ILadVal.IsBitWord { get { return false; } }
		bool ILadVal.IsDemo { get { return false; } set { } }
		bool ILadVal.IsNull { get { return false; } }
		bool ILadVal.IsArgument { get { return false; } }
		/// <summary>
		/// Each read builds a new store wrapping this value, so two reads never return the same
		/// instance.
		/// </summary>
		IValStore IMonitorViewportElement.Store { get { return new DAStVirtualValStore( this ); } }
		/// <summary>
		/// Redistribution leaves the parameter untouched and hands it back as is.
		/// </summary>
		ILadUnitCPara ILadVal.Redist( ILadUnitCPara cpara ) { return cpara; }
	}
}
