/*
 * Builds a three-level tree of vendors, groups and devices from the ESI files held by the
 * resources manager set as Core, and keeps that tree in step with the manager's FilesChanged
 * notifications. Three maps from ESI objects to tree nodes let Add reuse vendor and group nodes
 * that several files share, and let Remove find the nodes to take out. Reset, Add and Remove each
 * set IsFreeze while they work and restore the earlier value afterwards, and that value is copied
 * onto both inner trees. A find request sets FindText and calls Find, which fills a second, flat
 * tree with matching devices and swaps which tree is visible. Items reach back into this control
 * through SelectedItem and the Desided event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;

namespace Draverio.View.MotionControls.EtherCats {
	/// <summary>
	/// EtherCatTree.xaml の相互作用ロジック
	/// </summary>
	public partial class EtherCatTree : UserControl {
		#region IvDependencyProperty

		/// <summary>
		/// Setting Core moves the FilesChanged subscription to the new manager and rebuilds the
		/// tree.
		/// </summary>
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register(
				"Core", typeof(IESIResourcesManager), typeof(EtherCatTree),
				new PropertyMetadata(
					null,
					new PropertyChangedCallback(EtherCatTree.OnPropertyChanged_Core)));
		public IESIResourcesManager Core {
			get { return (IESIResourcesManager)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is EtherCatTree) {
				(d as EtherCatTree).OnCoreChanged(e);
			}
		}
		/// <summary>
		/// The old manager is unsubscribed first, so a replaced manager can no longer change this
		/// tree. When the new value is null, Reset returns before clearing anything, so the old
		/// nodes stay on screen.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
			if (e.OldValue is IESIResourcesManager) {
				(e.OldValue as IESIResourcesManager).FilesChanged -= OnFilesChanged;
			}
			if (e.NewValue is IESIResourcesManager) {
				(e.NewValue as IESIResourcesManager).FilesChanged += OnFilesChanged;
			}
			Reset();
		}

		#endregion
		#region IsFreeze

		public static readonly DependencyProperty IsFreezeProperty =
			DependencyProperty.Register(
				"IsFreeze", typeof(bool), typeof(EtherCatTree),
				new PropertyMetadata(
					false,
					new PropertyChangedCallback(EtherCatTree.OnPropertyChanged_IsFreeze)));
		public bool IsFreeze {
			get { return (bool)GetValue(IsFreezeProperty); }
			set { SetValue(IsFreezeProperty, value); }
		}
		private static void OnPropertyChanged_IsFreeze(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is EtherCatTree) {
				(d as EtherCatTree).OnIsFreezeChanged(e);
			}
		}
		/// <summary>
		/// The same freeze flag is copied to both the full tree and the find tree.
		/// </summary>
		protected virtual void OnIsFreezeChanged(DependencyPropertyChangedEventArgs e) {
			this.UI_Tree.IsFreeze = this.IsFreeze;
			this.UI_FindTree.IsFreeze = this.IsFreeze;
		}

		#endregion
		#region IsFinding

		public static readonly DependencyProperty IsFindingProperty =
			DependencyProperty.Register(
				"IsFinding", typeof(bool), typeof(EtherCatTree),
				new PropertyMetadata(
					false,
					new PropertyChangedCallback(EtherCatTree.OnPropertyChanged_IsFinding)));
		public bool IsFinding {
			get { return (bool)GetValue(IsFindingProperty); }
			set { SetValue(IsFindingProperty, value); }
		}
		private static void OnPropertyChanged_IsFinding(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is EtherCatTree) {
				(d as EtherCatTree).OnIsFindingChanged(e);
			}
		}
		/// <summary>
		/// While finding, the found devices stand in place of the full tree.
		/// </summary>
		protected virtual void OnIsFindingChanged(DependencyPropertyChangedEventArgs e) {
			this.UI_Tree.Visibility = this.IsFinding ? Visibility.Collapsed : Visibility.Visible;
			this.UI_FindTree.Visibility = this.IsFinding ? Visibility.Visible : Visibility.Collapsed;
		}

		#endregion
		#region SelectedItem

		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register(
				"SelectedItem", typeof(object), typeof(EtherCatTree),
				new PropertyMetadata(
					null,
					new PropertyChangedCallback(EtherCatTree.OnPropertyChanged_SelectedItem)));
		public object SelectedItem {
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}
		private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is EtherCatTree) {
				(d as EtherCatTree).OnSelectedItemChanged(e);
			}
		}
		protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e) {
			
		}

		#endregion
		#region FindText

		public static readonly DependencyProperty FindTextProperty =
			DependencyProperty.Register(
				"FindText", typeof(string), typeof(EtherCatTree),
				new PropertyMetadata(
					string.Empty,
					new PropertyChangedCallback(EtherCatTree.OnPropertyChanged_FindText)));
		public string FindText {
			get { return (string)GetValue(FindTextProperty); }
			set { SetValue(FindTextProperty, value); }
		}
		private static void OnPropertyChanged_FindText(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is EtherCatTree) {
				(d as EtherCatTree).OnFindTextChanged(e);
			}
		}
		protected virtual void OnFindTextChanged(DependencyPropertyChangedEventArgs e) {

		}

		#endregion
		#region View情報
		/// <summary>
		/// Keys are compared through the SortedDictionary comparer, so vendors that compare equal
		/// share one top-level node.
		/// </summary>
		private SortedDictionary<IVendor_ESI, MTreeCore> vendor2trees;
		/// <summary>
		/// Keyed by vendor first, so the same group under two vendors gets two separate nodes, one
		/// under each vendor node.
		/// </summary>
		private SortedDictionary<IVendor_ESI, SortedDictionary<IGroup_ESI, MTreeCore>> group2trees;
		/// <summary>
		/// Holds only device nodes of the main tree; Find scans its keys, and Remove uses it to
		/// locate nodes.
		/// </summary>
		private Dictionary<IDevice_ESI, MTreeCore> device2trees;
		#endregion
		#region IvConstructor

		public EtherCatTree() : base() {
			this.vendor2trees = new SortedDictionary<IVendor_ESI, MTreeCore>();
			this.group2trees = new SortedDictionary<IVendor_ESI, SortedDictionary<IGroup_ESI, MTreeCore>>();
			this.device2trees = new Dictionary<IDevice_ESI, MTreeCore>();
			this.InitializeComponent();
		}

		/// <summary>
		/// Raised through IvDesided, which items call on a double-click or on Enter.
		/// </summary>
		public event EventHandler Desided;
		internal void IvDesided() {
			if (this.Desided != null) {
				this.Desided(this, new EventArgs());
			}
		}
		#endregion
		#region IvEventCallBacks
		/// <summary>
		/// [*]CoreのFilesが変更された際の反応を行います
		/// *機能
		/// ・バックグラウンドスレッドからもコールできるように、Dispatcherを設定します
		/// *引数
		/// ・sender : イベントの送信元
		/// ・e : CollectionChanged の引数
		/// *戻り値
		/// ・なし
		/// </summary>
		private void OnFilesChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// A Reset action carries no item lists, so the whole tree is rebuilt.
			// Dispatcher.Invoke runs each step on the UI thread and waits for it, so a batch is
			// applied in order: old items are removed before new ones are added.
			if (e.Action == NotifyCollectionChangedAction.Reset) {
				Dispatcher.Invoke(new Action(() => {
					Reset();
				}));
				return;
			}
			if (e.OldItems != null) {
				// For a Replace or Move, the same file can appear in both lists; it is then
				// removed and added again, which makes new nodes.
				foreach (IESIFile esifile in e.OldItems) {
					Dispatcher.Invoke(new Action(() => {
						Remove(esifile);
					}));
				}
			}
			if (e.NewItems != null) {
				foreach (IESIFile esifile in e.NewItems) {
					Dispatcher.Invoke(new Action(() => {
						Add(esifile);
					}));
				}
			}
		}
		/// <summary>
		/// [*]ツリーを再構築します
		/// *機能
		/// ・Coreの全ESIFileからノードを構築し直します
		/// *引数
		/// ・なし
		/// *戻り値
		/// ・なし
		/// </summary>
		protected void Reset() {
			IESIResourcesManager core = Core;
			if(core == null) {
				return;
			}
			// Saving and restoring in finally keeps nesting correct: with IsFreeze false, Reset
			// sets it true, Add sees true and restores true, and Reset then restores false.
			bool isFreeze = this.IsFreeze;
			this.IsFreeze = true;
			try {
				// The nodes and all three maps are cleared together, so no map entry points at a
				// node that is gone.
				this.UI_Tree.Core.Clear();
				this.vendor2trees.Clear();
				this.group2trees.Clear();
				this.device2trees.Clear();
				foreach (IESIFile esiFile in core.Files) {
					Add(esiFile);
				}
				return;
			}catch(Exception e) {
				throw e;
			}finally {
				this.IsFreeze = isFreeze;
			}
		}
		/// <summary>
		/// [*]該当するVendorのノードを返します
		/// *機能
		/// ・渡されたデータから、該当するノードを返します
		/// *引数
		/// ・vendor : Vendor情報
		/// *戻り値
		/// ・該当するノード
		/// </summary>
		protected MTreeCore GetVendorNode(IVendor_ESI vendor) {
			// Creates the vendor node under the root on first request and caches it; a null vendor
			// gives null.
			MTreeCore root = this.UI_Tree.Core;
			MTreeCore node = null;
			if (vendor == null) {
				return null;
			}
			if (this.vendor2trees.TryGetValue(vendor, out node)) {
				return node;
			}
			node = root.Add(new EtherCatTreeItem(this, vendor));
			this.vendor2trees.Add(vendor, node);
			return node;
		}
		/// <summary>
		/// [*]該当するGroupのノードを返します
		/// *機能
		/// ・渡されたデータから、該当するノードを返します
		/// *引数
		/// ・groip : Group情報
		/// *戻り値
		/// ・該当するノード
		/// </summary>
		protected MTreeCore GetGroupNode(IVendor_ESI vendor, IGroup_ESI group) {
			// Returns null when either argument is null. The vendor's inner map is created on
			// first use, and a new group node starts collapsed under the vendor node, which is
			// created as well if needed.
			MTreeCore root = this.UI_Tree.Core;
			MTreeCore node = null;
			if(group == null) {
				return null;
			}
			if(vendor == null) {
				return null;
			}
			SortedDictionary<IGroup_ESI, MTreeCore> keyvalues;
			if (!this.group2trees.TryGetValue(vendor, out keyvalues)) {
				keyvalues = new SortedDictionary<IGroup_ESI, MTreeCore>();
				this.group2trees.Add(vendor, keyvalues);
			}
			if (keyvalues.TryGetValue(group, out node)) {
				return node;
			}
			node = this.GetVendorNode(vendor).Add(new EtherCatTreeItem(this, group));
			node.IsExpand = false;
			keyvalues.Add(group, node);
			return node;
		}
		/// <summary>
		/// [*]該当するDeviceのノードを返します
		/// *機能
		/// ・渡されたデータから、該当するノードを返します
		/// *引数
		/// ・device : Device情報
		/// *戻り値
		/// ・該当するノード
		/// </summary>
		protected MTreeCore GetDeviceNode(IDevice_ESI device) {
			// Lookup only: unlike the vendor and group getters, it never creates a node.
			MTreeCore node = null;
			if (device == null) {
				return null;
			}
			if (this.device2trees.TryGetValue(device, out node)) {
				return node;
			}
			return null;
		}
		/// <summary>
		/// [*]該当するESIFileのノードを追加します
		/// *機能
		/// ・渡されたデータから、親子関係を構築します
		/// *引数
		/// ・esifile : ESIFile
		/// *戻り値
		/// ・なし
		/// </summary>
		protected void Add(IESIFile esifile) {
			if(esifile == null) {
				return;
			}
			bool isFreeze = this.IsFreeze;
			this.IsFreeze = true;
			try {
				MTreeCore vendor = this.GetVendorNode(esifile.Vendor);
				// Groups are created up front, so groups with no devices still appear.
				foreach(IGroup_ESI group in esifile.Groups.Values) {
					this.GetGroupNode(esifile.Vendor, group);
				}
				foreach (IDevice_ESI device in esifile.Devices) {
					// Group nodes are looked up by the file's vendor, not the device's. A device
					// with no group falls back to the vendor node; if the file has no vendor, both
					// are null and the device is skipped.
					MTreeCore node = this.GetGroupNode(esifile.Vendor, device.Group) ?? vendor;
					MTreeCore result = node?.Add(new EtherCatTreeItem(this, device));
					if (result != null) {
						// Dictionary.Add throws if the device is already mapped, and the nodes
						// added before it stay in the tree.
						this.device2trees.Add(device, result);
					}
				}
				return;
			}catch(Exception e) {
				throw e;
			}finally {
				this.IsFreeze = isFreeze;
			}
		}
		/// <summary>
		/// [*]該当するESIFileのノードを削除します
		/// *機能
		/// ・渡されたデータから、該当ノードを削除します
		/// *引数
		/// ・esifile : ESIFile
		/// *戻り値
		/// ・なし
		/// </summary>
		protected void Remove(IESIFile esifile) {
			if (esifile == null) {
				return;
			}
			bool isFreeze = this.IsFreeze;
			this.IsFreeze = true;
			try {
				//Device
				foreach (IDevice_ESI device in esifile.Devices) {
					MTreeCore node = this.GetDeviceNode(device);
					if(node != null) {
						node.Parent?.Remove(node);
						this.device2trees.Remove(device);
					}
				}
				// The vendor node stays while another loaded file still shares the vendor.
				bool shared = false;
				IESIResourcesManager core = this.Core;
				if (core != null && esifile.Vendor != null) {
					// The same comparer that keys vendor2trees decides whether another file shares
					// this vendor.
					foreach (IESIFile other in core.Files) {
						if (other != null && other != esifile && other.Vendor != null &&
							this.vendor2trees.Comparer.Compare(other.Vendor, esifile.Vendor) == 0) {
							shared = true;
							break;
						}
					}
				}
				//Group
				foreach (IGroup_ESI group in esifile.Groups.Values) {
					// A group missing from the map is created here and then removed at once,
					// unless it is shared and has children.
					MTreeCore node = this.GetGroupNode(esifile.Vendor, group);
					// A group that still holds the other file's devices stays; a removed one
					// leaves the map, so that adding the file again makes a new node.
					if (node != null && !(shared && node.Children.Count > 0)) {
						node.Parent?.Remove(node);
						// group2trees must already hold the vendor here, because GetGroupNode
						// above created the inner map if it was missing.
						this.group2trees[esifile.Vendor].Remove(group);
					}
				}
				//Vendor
				MTreeCore vendor = this.GetVendorNode(esifile.Vendor);
				if(vendor != null && !shared) {
					vendor.Parent?.Remove(vendor);
					this.group2trees.Remove(esifile.Vendor);
					this.vendor2trees.Remove(esifile.Vendor);
				}
				return;
			} catch (Exception e) {
				throw e;
			} finally {
				this.IsFreeze = isFreeze;
			}
		}
		#endregion
		#region IvMethod
		/// <summary>
		/// Lists the devices whose type contains FindText, in any case; an empty text shows the
		/// full tree again.
		/// </summary>
		public void Find() {
			// Previous results are cleared on every call, including calls where the text is empty.
			this.UI_FindTree.Core.Clear();
			this.IsFinding = !string.IsNullOrEmpty(this.FindText);
			if (!this.IsFinding) {
				return;
			}
			// Results are new items wrapping the same device objects, so the main tree's nodes are
			// left untouched. For example, FindText "ax" matches a device type "AX5000".
			foreach (IDevice_ESI device in this.device2trees.Keys) {
				if (device.Type != null && device.Type.IndexOf(this.FindText, StringComparison.OrdinalIgnoreCase) >= 0) {
					this.UI_FindTree.Core.Add(new EtherCatTreeItem(this, device));
				}
			}
		}
		#endregion

		/// <summary>
		/// Keyboard focus moves to the tree on a right click.
		/// </summary>
		private void UI_Tree_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
			Keyboard.Focus(this.UI_Tree);
		}

		private void UI_SearchText_FindRequest(object sender, FindRequestEventArgs e) {
			this.FindText = e.Text;
			this.Find();
		}
	}
}
