/*
 * Presents every base list in parent.Bases one after another as a single list, followed by the
 * shared list of new unbound rows. The indexer maps a flat index onto a base by subtracting each
 * base's count, and it creates rows lazily, caching them on the info's ElemItem. ApplyBack binds
 * error-free new rows to their infos, copies their text over, then empties the new list and asks
 * the parent to rebuild the bases. Change events from the bases become either an immediate Reset
 * or a delayed reset on the main window, and both are dropped while frozen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values
{
	public class ValElemList_All
		: IValElemList, IDisposable, System.ComponentModel.INotifyPropertyChanged, IQObserveList<IValElemItem>, IQList<IValElemItem>, System.Collections.Specialized.INotifyCollectionChanged
	{
		private ValElemSystem parent;
		private IValSystem valsys;
		/// <summary>
		/// Rows that are not yet bound; base lists expose this same list object as their NewItems.
		/// </summary>
		private List<IValElemItem> newitems;
		private bool isfrozen;
		/// <summary>
		/// Set only while IvReset raises its own Reset, so a nested base event does not start a
		/// second reset.
		/// </summary>
		private bool invoking_reset;
		public ValElemList_All(ValElemSystem _parent, IValSystem _valsys)
		{
			this.parent = _parent;
			this.valsys = _valsys;
			this.newitems = new List<IValElemItem>();
		}
		public void Dispose()
		{
			this.parent = null;
			this.valsys = null;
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
		public string Name
		{
			get
			{
				return Draverio.Common.Properties.Resources.ValElemTab_Base;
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
		/// <summary>
		/// Returns a new wrapper on every read.
		/// </summary>
		public IList<IValElemItem> Items
		{
			get
			{
				return new QListFace<IValElemItem>(this);
			}
		}
		public IList<IValElemItem> NewItems
		{
			get
			{
				return this.newitems;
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
		/// <summary>
		/// Example: bases of 3 and 5 with 2 new rows give 10.
		/// </summary>
		public int Count
		{
			get
			{
				int count = 0;
				if (this.parent == null)
				{
					return 0;
				}
				foreach (ValElemList_Base @base in this.parent.Bases)
				{
					count += @base.Items.Count;
				}
				count += this.newitems.Count;
				return count;
			}
		}
		/// <summary>
		/// Example with bases of 3 and 5 and 2 new rows: id 4 gives row 1 of the second base, id 9
		/// gives newitems[1], and id 10 gives null. A row created here has this list as parent, and
		/// because it is cached on the info, whichever list asks first owns it.
		/// </summary>
		public IValElemItem this[int id]
		{
			get
			{
				if (id < 0)
				{
					return null;
				}
				foreach (ValElemList_Base @base in this.parent.Bases)
				{
					if (id < @base.Items.Count)
					{
						IValInfo info = @base.GetInfo(id);
						if (info.ElemItem == null)
						{
							info.ElemItem = new ValElemItem(this, info);
						}
						return info.ElemItem;
					}
					id -= @base.Items.Count;
				}
				if (id >= 0 && id < this.newitems.Count)
				{
					return this.newitems[id];
				}
				return null;
			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Changes that arrive while frozen are dropped, so unfreezing sends one Reset through the
		/// dispatcher, waiting for it, before IsFrozen is raised.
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
					(System.Windows.Threading.DispatcherPriority.Normal,
					 new System.Threading.ThreadStart(() =>
					 {
						 var e
							   = new System.Collections.Specialized.NotifyCollectionChangedEventArgs
										(System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
						 this.CollectionChanged?.Invoke(this, e);
					 }));
			}
			this.IvProp("IsFrozen");
		}
		/// <summary>
		/// Must be paired with CancelListenBases over the same Bases, otherwise handlers would
		/// remain on bases that are no longer listed.
		/// </summary>
		internal void ListenBases()
		{
			foreach (ValElemList_Base _base in this.parent.Bases)
			{
				_base.CollectionChanged
						+= this.OnBaseCollectionChanged;
			}
		}
		internal void CancelListenBases()
		{
			foreach (ValElemList_Base _base in this.parent.Bases)
			{
				_base.CollectionChanged
						-= this.OnBaseCollectionChanged;
			}
		}

		/// <summary>
		/// The label, comment and data type are read before Info is set, because once bound these
		/// getters return the info's values. Only non-empty values overwrite the info. Rows with
		/// errors or with no matching info are disposed like the rest.
		/// </summary>
		public void ApplyBack()
		{
			foreach (ValElemItem item in this.newitems)
			{
				if (item.AddressError == null &&
					item.LabelError == null)
				{
					IValInfo info
						   = this.valsys.GetInfo(item.Address);
					if (info != null)
					{
						string label
							   = item.Label;
						string comment
							   = item.Comment;
						IValDataType datatypefromuser
									 = item.DataTypeFromUser;
						item.IsNew = false;
						item.Info = info;
						if (string.IsNullOrEmpty(label) == false)
						{
							info.Label = label;
						}
						if (string.IsNullOrEmpty(comment) == false)
						{
							info.Comment = comment;
						}
						if (datatypefromuser != null)
						{
							info.DataTypeFromUser = datatypefromuser;
						}
					}
				}
			}
			foreach (IValElemItem item in this.newitems)
			{
				((ValElemItem)item).Dispose();
			}
			this.newitems.Clear();
			// The bases are rebuilt after the new list is cleared, so Count no longer includes the
			// committed rows.
			this.parent.UpdateBases();
		}
		protected void IvProp(string name)
		{
			this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}
		public void IvReset()
		{
			this.invoking_reset = true;
			this.CollectionChanged?.Invoke(
				this,
				new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
					System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
			this.invoking_reset = false;
		}
		/// <summary>
		/// A Reset raised by a base's own IvReset is passed on at once; any other change is merged
		/// into a delayed reset on the main window.
		/// </summary>
		private void OnBaseCollectionChanged(Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (this.IsFrozen)
			{
				return;
			}
			if (this.invoking_reset)
			{
				return;
			}
			if (sender is ValElemList_Base &&
				((ValElemList_Base)sender).InvokingReset())
			{
				this.IvReset();
				return;
			}
			App.MW?.DelayReset(this);
		}
	}
}
