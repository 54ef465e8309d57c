/*
 * Wraps one vendor, group or device object as the data of a tree node. It supplies header text, an
 * icon and a sort order, and passes selection, double-click and Enter on to the owning
 * EtherCatTree. Setting Data raises change notifications for Data, Icon and Header. Drag, drop and
 * rename do nothing, and the context menu is allowed but has an empty command list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.UI.TreeViews;

namespace Draverio.View.MotionControls.EtherCats {
	public class EtherCatTreeItem : IMTreeCoreDataWithView, IMTreeCoreData, System.ComponentModel.INotifyPropertyChanged, IComparable<IMTreeCoreData>, IComparable<EtherCatTreeItem> {
		/// <summary>
		/// May be null, in which case IvSelect and IvDoubleClick do nothing.
		/// </summary>
		private EtherCatTree root;
		private object data;
		private MTreeCore view;
		private int tick;

		public EtherCatTreeItem(
			EtherCatTree _root,
			object _data) : base() {
			this.root = _root;
			this.Data = _data;
		}

		/// <summary>
		/// Clearing Data also raises the Data, Icon and Header notifications.
		/// </summary>
		public void Dispose() {
			this.Data = null;
		}

		public object Data {
			get { return this.data; }
			set { this._SetData(value); }
		}

		public MTreeCore View {
			get { return this.view; }
			set { this._SetView(value); }
		}

		object IMTreeCoreData.Header {
			get { return this._GetHeader(); }
		}

		ImageSource IMTreeCoreData.Icon {
			get { return this._GetIcon(); }
		}

		object IMTreeCoreData.ToolTipPreview {
			get { return this._GetToolTipPreview(); }
		}

		object IMTreeCoreData.ToolTip {
			get { return this._GetToolTip(); }
		}

		/// <summary>
		/// Null for a top-level node, or when the parent node holds some other kind of data.
		/// </summary>
		public EtherCatTreeItem Parent {
			get { return this.View?.Parent?.Data as EtherCatTreeItem; }
		}

		public int Tick {
			get { return this.tick; }
			set { this.tick = value; }
		}

		/// <summary>
		/// Vendors and groups show their first name, or an empty string when they have no names;
		/// devices show their Type; any other data is returned as it is.
		/// </summary>
		protected object _GetHeader() {
			if (this.Data is IVendor_ESI) {
				object data = (this.Data as IVendor_ESI).Names.FirstOrDefault();
				return data?.ToString() ?? string.Empty;
			} else if (this.Data is IGroup_ESI) {
				object data = (this.Data as IGroup_ESI).Names.FirstOrDefault();
				return data?.ToString() ?? string.Empty;
			} else if (this.Data is IDevice_ESI) {
				return (this.Data as IDevice_ESI).Type;
			}
			return this.Data;
		}
		protected object _GetToolTipPreview() {
			return null;
		}
		protected object _GetToolTip() {
			return null;
		}
		/// <summary>
		/// A device has no icon of its own, so it uses its group's icon and then its vendor's icon.
		/// </summary>
		protected ImageSource _GetIcon() {
			if (this.Data is IVendor_ESI) {
				return (this.Data as IVendor_ESI).Icon;
			} else if (this.Data is IGroup_ESI) {
				return (this.Data as IGroup_ESI).Icon;
			} else if (this.Data is IDevice_ESI) {
				IDevice_ESI device = (this.Data as IDevice_ESI);
				return device.Group?.Icon ?? device.Vendor?.Icon;
			}
			return null;
		}

		protected void _SetData(object value) {
			this.data = value;
			this.IvProp("Data");
			this.IvProp("Icon");
			this.IvProp("Header");
		}

		protected void _SetView(MTreeCore value) {
			this.view = value;
			this.IvProp("View");
		}

		bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that) {
			return false;
		}

		bool IMTreeCoreData.CanDrag() {
			return false;
		}
		bool IMTreeCoreData.CanDrop(IMTreeCoreData _that) {
			return false;
		}
		bool IMTreeCoreData.CanDrop(string filename) {
			return false;
		}
		bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) {
			return false;
		}

		void IMTreeCoreData.Drop(IMTreeCoreData _that) {
		}
		void IMTreeCoreData.Drop(string filename) {
		}
		void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) {
		}

		bool IMTreeCoreData.CanContextMenu() {
			return true;
		}
		IList<ICommand> IMTreeCoreData.GetCommands() {
			return new List<ICommand>();
		}

		/// <summary>
		/// These ids put vendors before groups, and groups before devices; any other data gets -1
		/// and sorts first.
		/// </summary>
		internal int GetDataTypeId() {
			if (this.data is IVendor_ESI) {
				return 0;
			} else if (this.data is IGroup_ESI) {
				return 1;
			} else if (this.data is IDevice_ESI) {
				return 2;
			}
			return -1;
		}
		/// <summary>
		/// Items of different kinds are ordered by their ids: a vendor (0) against a device (2)
		/// gives a negative result. Items of the same kind use the data's own CompareTo, devices
		/// use ToString, and two items of unknown kind compare equal.
		/// </summary>
		public int CompareTo(EtherCatTreeItem that) {
			int l = this.GetDataTypeId();
			int r = that.GetDataTypeId();
			int ret = 0;
			if ((ret = l.CompareTo(r)) != 0) {
				return ret;
			}
			switch (l) {
			case 0: {
				return (this.data as IVendor_ESI).CompareTo(that.Data as IVendor_ESI);
			}
			case 1: {
				return (this.data as IGroup_ESI).CompareTo(that.Data as IGroup_ESI);
			}
			case 2: {
				return this.data.ToString().CompareTo(that.Data.ToString());
			}
			default:
				return 0;
			}
		}
		/// <summary>
		/// A null item sorts before this one. Items of another class are ordered by their type
		/// GUIDs, which keeps the order the same for each pair of types.
		/// </summary>
		int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other) {
			if (other == null) {
				return 1;
			} else if (!(other is EtherCatTreeItem)) {
				return this.GetType().GUID.CompareTo(other.GetType().GUID);
			}
			return this.CompareTo((EtherCatTreeItem)other);
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name) {
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}
		protected void IvPropDispatcher(string name) {
			App.MW.Dispatcher.Invoke(new Action(() => {
				this.IvProp(name);
			}));
		}

		/// <summary>
		/// The selected node becomes the tree's SelectedItem, whose Data the select dialog reads.
		/// </summary>
		public void IvSelect() {
			if (this.root != null) {
				this.root.SelectedItem = this;
			}
		}
		/// <summary>
		/// Double-click and Enter both raise the tree's Desided event.
		/// </summary>
		public void IvDoubleClick() {
			this.root?.IvDesided();
		}
		public void IvKeyEnter() {
			this.IvDoubleClick();
		}
		public void IvRename(string newname) {
		}
	}
}
