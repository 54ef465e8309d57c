/*
 * Serves as a placeholder value store for the monitor viewport. Only the data type is taken from
 * the owning virtual value. Every other member returns a fixed null, zero, false, NULL-base or
 * empty result, and every setter is ignored.
 */
using System;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.DirectlyAsse.STs
{
	public class DAStVirtualValStore
		: IValStore
	{
		/// <summary>
		/// Dispose sets this to null. After that the public Parent returns null and Dat throws
		/// NullReferenceException.
		/// </summary>
		private DAStVirtualLadVal parent;
		public DAStVirtualValStore( DAStVirtualLadVal _parent )
		{
			parent = _parent;
		}
		public DAStVirtualLadVal Parent
		{
			get { return parent; }
		}
		IValInfo IValStore.Parent { get { return null; } }
		IValBaseType IValStore.Bas { get { return ValBaseType.NULL; } }
		int IValStore.Idx { get { return 0; } }
		IValBaseType IValStore.Vzb { get { return ValBaseType.NULL; } }
		int IValStore.Vzi { get { return 0; } }
		/// <summary>
		/// This is the only member that reads the parent: the data type comes from the wrapped
		/// value's type, so both the parent and its ValType must be non-null.
		/// </summary>
		IValDataType IValStore.Dat { get { return parent.ValType.Dat; } }
		IValAccessType IValStore.Acc { get { return ValAccessType.Normal; } }
		int IValStore.Arg { get { return 0; } }
		bool IValStore.IsHighHalf { get { return false; } }
		string IValStore.Address { get { return string.Empty; } }
		string IValStore.ShowName { get { return string.Empty; } }
		/// <summary>
		/// Writes to Value, ShowValue and Tick are discarded, so a read after a write still yields
		/// null, an empty string or zero.
		/// </summary>
		object IValStore.Value { get { return null; } set { } }
		string IValStore.ShowValue { get { return string.Empty; } set { } }
		int IValStore.Tick { get { return 0; } set { } }
		bool IValStore.IsConst { get { return false; } }
		bool IValStore.IsConstString { get { return false; } }
		bool IValStore.IsWordBit { get { return false; } }
		bool IValStore.IsBitWord { get { return false; } }
		bool IValStore.IsLocal { get { return false; } }
		bool IValStore.IsArgument { get { return false; } }
		bool IValStore.IsEx { get { return false; } }
		bool IValStore.IsVz { get { return false; } }
		bool IValStore.IsArrayIndex { get { return false; } }
		bool IValStore.IsHighCount { get { return false; } }
		bool IValStore.IsPulseCount { get { return false; } }
		bool IValStore.IsUartIsRevingFlag { get { return false; } }
		string IValStore.Comment { get { return string.Empty; } set { } }
		/// <summary>
		/// These events are declared, but nothing in this class raises them.
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Comparison always reports this store as less than the other object, whatever that object
		/// is, including itself.
		/// </summary>
		int IComparable.CompareTo( object obj ) { return -1; }
		void IDisposable.Dispose() { parent = null; }
		uint IValStore.GetBinary() { return 0; }
		IValStoreDelta IValStore.GetDelta( IValStore that ) { return null; }
		float IValStore.GetFloat() { return 0; }
		int IValStore.GetInt() { return 0; }
		string IValStore.GetText() { return string.Empty; }
		uint IValStore.GetUInt() { return 0; }
		string IValStore.ToCBase() { return string.Empty; }
		string IValStore.ToCIndex() { return string.Empty; }
		string IValStore.ToCIndexFromBase() { return string.Empty; }
		string IValStore.ToCSimuEnableBase() { return string.Empty; }
	}
}
