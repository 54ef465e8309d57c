/*
 * Shows the infos of one base type, taken from valsys.GetList, with the new rows shared through
 * the parent's combined list appended after them. Update replaces the underlying list, moving the
 * change subscription from the old list to the new one and disposing the old list when it can be
 * disposed. Changes in the underlying list lead to a delayed reset on the main window, unless the
 * list is frozen or is raising its own reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System.Windows.Threading;
using Draverio.Common.Properties;
using System.Linq;

namespace Draverio.Core.Programs.Values
{
	public class ValElemList_Base
		: IValElemList, IDisposable, INotifyPropertyChanged, IQObserveList<IValElemItem>, IQList<IValElemItem>, INotifyCollectionChanged
	{
		private ValElemSystem parent;
		private IValSystem valsys;
		private IValBaseType bas;
		private IList<IValInfo> items;
		private bool isfrozen;
		private bool invoking_reset;
		/// <summary>
		/// Update runs here, so items is filled from valsys before the constructor returns.
		/// </summary>
		public ValElemList_Base(ValElemSystem _parent, IValSystem _valsys, IValBaseType _bas)
		{
			this.parent = _parent;
			this.valsys = _valsys;
			this.bas = _bas;
			this.Update();
		}
		/// <summary>
		/// The handler is removed before the list is disposed, so the list can no longer call back
		/// into this object.
		/// </summary>
		public void Dispose()
		{
			if (this.items is INotifyCollectionChanged)
			{
				((INotifyCollectionChanged)this.items).CollectionChanged -= this.OnCollectionChanged;
			}
			if (this.items is IDisposable)
			{
				((IDisposable)this.items).Dispose();
			}
			this.parent = null;
			this.items = null;
			this.valsys = null;
			this.bas = null;
		}
		/// <summary>
		/// Falls back to "&lt;null&gt;" when no base type is set, for example after Dispose.
		/// </summary>
		public string Name
		{
			get
			{
				return this.bas?.ToString()
						?? "<null>";
			}
			set
			{
			}
		}
		public string Comment
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}
		public ValElemSystem Parent
		{
			get
			{
				return this.parent;
			}
		}
		IValElemSystem IValElemList.Parent
		{
			get
			{
				return this.Parent;
			}
		}
		public IValSystem ValSys
		{
			get
			{
				return this.valsys;
			}
		}
		public IValBaseType Bas
		{
			get
			{
				return this.bas;
			}
		}
		public IList<IValInfo> Items
		{
			get
			{
				return this.items;
			}
		}
		/// <summary>
		/// The same list object as the combined list's newitems, so every base list shows the same
		/// new rows.
		/// </summary>
		public IList<IValElemItem> NewItems
		{
			get
			{
				return this.parent.All.NewItems;
			}
		}
		public bool IsFrozen
		{
			get
			{
				return this.isfrozen;
			}
			set
			{
				this._SetIsFrozen(value);
			}
		}
		public int Count
		{
			get
			{
				return this.items.Count + this.NewItems.Count;
			}
		}
		/// <summary>
		/// Example: 4 infos and 2 new rows give id 5 as NewItems[1]. An id at or past Count returns
		/// null. A row created here gets this base list as parent.
		/// </summary>
		public IValElemItem this[int id]
		{
			get
			{
				IValInfo info = this.GetInfo(id);
				if (info != null)
				{
					if (info.ElemItem == null)
					{
						info.ElemItem = new ValElemItem(this, info);
					}
					return info.ElemItem;
				}
				if (id >= this.items.Count &&
					id < this.Count)
				{
					id -= this.items.Count;
					return this.NewItems[id];
				}
				return null;
			}
		}
		/// <summary>
		/// Returns null for an index outside items, which the indexer uses to tell infos from new
		/// rows.
		/// </summary>
		public IValInfo GetInfo(Int32 id)
		{
			if (id < 0 ||
				id >= this.items.Count)
			{
				return null;
			}
			return this.items[id];
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// As in the combined list, unfreezing sends one Reset through the dispatcher to cover the
		/// changes dropped while frozen.
		/// </summary>
		protected void _SetIsFrozen(bool value)
		{
			if (this.isfrozen == value)
			{
				return;
			}
			this.isfrozen = value;
			if (this.isfrozen == false)
			{
				App.MW.Dispatcher.Invoke
					(DispatcherPriority.Normal,
					 new ThreadStart(() =>
					 {
						 var e
							   = new NotifyCollectionChangedEventArgs
										(NotifyCollectionChangedAction.Reset);
						 this.CollectionChanged?.Invoke(this, e);
					 }));
			}
			this.IvProp("IsFrozen");
		}
		/// <summary>
		/// The old list is unhooked and disposed before it is replaced, so at most one underlying
		/// list calls OnCollectionChanged.
		/// </summary>
		public void Update()
		{
			if (this.items is INotifyCollectionChanged)
			{
				((INotifyCollectionChanged)this.items).CollectionChanged -= this.OnCollectionChanged;
			}
			if (this.items is IDisposable)
			{
				((IDisposable)this.items).Dispose();
			}
			this.items
					= this.valsys.GetList(this.bas);
			if (this.items is INotifyCollectionChanged)
			{
				((INotifyCollectionChanged)this.items).CollectionChanged += this.OnCollectionChanged;
			}
			this.IvProp("Items");
		}
		/// <summary>
		/// New rows belong to the combined list, so it commits them.
		/// </summary>
		public void ApplyBack()
		{
			this.parent.All.ApplyBack();
		}
		protected void IvProp(string name)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		public void IvReset()
		{
			this.invoking_reset = true;
			this.CollectionChanged?.Invoke(
				this,
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Reset));
			this.invoking_reset = false;
		}
		/// <summary>
		/// Lets ValElemList_All see that a Reset it receives comes from IvReset, and forward it at
		/// once.
		/// </summary>
		internal bool InvokingReset()
		{
			return this.invoking_reset;
		}
		/// <summary>
		/// Changes are merged into a delayed reset rather than passed on one by one.
		/// </summary>
		private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			if (this.IsFrozen)
			{
				return;
			}
			if (this.invoking_reset)
			{
				return;
			}
			App.MW?.DelayReset(this);
		}
	}
}
