/*
 * Describes one PID parameter slot: its kind, access direction, value range and offset. It
 * computes a concrete address by adding the offset to the owning PID's parameter block start.
 */
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;

namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
	/// <summary>
	/// PID的一个参数项
	/// </summary>
	public class PIDItem : INotifyPropertyChanged
	{
		private PID parent;
		public PIDItem(PID _parent, int _offset, Enum_PIDParameter _epara, Enum_PIDAccessable _eacc, Enum_PIDRange _erange)
		{
			this.parent = _parent;
			this.offset = _offset;
			this.parameter = new PIDParameter(_epara);
			this.accessable = new PIDAccessable(_eacc);
			this.range = new PIDRange(_erange);
		}
		public PID Parent { get { return this.parent; } }
		private int offset;
		public int Offset { get { return this.offset; } }
		private PIDParameter parameter;
		public PIDParameter Parameter { get { return this.parameter; } }
		private PIDAccessable accessable;
		public PIDAccessable Accessable { get { return this.accessable; } }
		private PIDRange range;
		public PIDRange Range { get { return this.range; } }
		/// <summary>
		/// Walks from the parent PID through Address and Store to the store's parent. It returns
		/// null at the first missing link.
		/// </summary>
		public IValInfo StartAddr
		{
			get
			{
				var p = this.parent;
				if (p == null)
					return null;
				var _addr = p.Address;
				if (_addr == null)
					return null;
				var _store = _addr.Store;
				if (_store == null)
					return null;
				return _store.Parent;
			}
		}
		public string Address
		{
			get
			{
				var _info = this.StartAddr;
				if (_info == null)
					return string.Empty;
				// Joins the base name with the start index plus the offset. For example, if Bas is
				// "D" and Idx is 1000, offset 14 gives "D1014".
				return string.Format("{0}{1}", _info.Bas, _info.Idx + this.offset);
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Internal so the owning PID can raise Address changes when the block start moves.
		/// </summary>
		internal void IvProp(string name)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
