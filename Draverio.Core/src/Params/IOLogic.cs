/*
 * Holds one I/O point, made of a base type and an address, together with its selected reverse
 * setting, and raises PropertyChanged when that setting changes.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Params
{
	//
	// IO 逻辑参数
	public class IOLogic : IIOLogic, INotifyPropertyChanged
	{
		//
		// 元素
		private IValBaseType iobase;
		private int ioaddress;
		//
		private IIOReverse reverse;

		//
		// 构造
		public IOLogic(IValBaseType _iobase, int _ioaddress)
		{
			this.iobase = _iobase;
			this.ioaddress = _ioaddress;
			// Starts with the first entry of IOReverse.List, or null if that list is empty.
			this.reverse = this.ReverseList.FirstOrDefault();
		}
		public override string ToString() => string.Format("{0}{1}", this.iobase, QConverters.SXY.ToSource(this.ioaddress));

		//
		// IO
		public IValBaseType IOBase { get { return this.iobase; } }
		public int IOAddress { get { return this.ioaddress; } }
		/// <summary>
		/// Builds a new list on every read, so adding or removing entries never touches
		/// IOReverse.List.
		/// </summary>
		public IList<IIOReverse> ReverseList { get { return IOReverse.List.Cast<IIOReverse>().ToList(); } }
		public IIOReverse Reverse { get { return this.reverse; } set { this._SetReverse(value); } }

		//
		// Impl
		protected void _SetReverse(IIOReverse value) { this.reverse = value; this.IvProp("Reverse"); }

		//
		// IO
		public void Load(IIOLogic that)
		{
			// Copies only the reverse setting, through the setter, so listeners hear the change;
			// the base and address stay as constructed.
			this.Reverse = that.Reverse;
		}

		//
		// INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}
}
