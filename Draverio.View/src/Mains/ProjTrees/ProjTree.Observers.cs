/*
 * Keeps the project tree in step with the project model by reacting to collection and property
 * notifications, and drives the tree's context menu, search box and localized captions. The
 * collection handlers for files, axes, EtherCAT slaves and UDV items run their work on the UI
 * thread through Dispatcher.Invoke. They either patch single nodes with Remove and Add, or rebuild
 * one folder's children with Reset. A Path change is handled in two steps: the node is removed on
 * PropertyChanging and re-added on PropertyChanged, unless the ignorepath flag is set. Function
 * block code changes are delayed through the shared fbkcounter dictionary, which a timer counts
 * down under a lock before refreshing the block's node.
 */
#region Using

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Threading;

using Draverio.Dock;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.UDVs;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common;
using Draverio.Common.Mains.ProjTrees;

using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.MotionControls;

using Draverio.View.Mains;

#endregion //Using

namespace Draverio.View.Mains.ProjTrees
{
	/// <summary>
	/// ProjTree.xaml の相互作用ロジック
	/// </summary>
	public partial class ProjTree : UserControl, IMDockContent
	{
		#region Method_Observe

		/// <summary>
		/// Dispatcher.Invoke is synchronous, so the thread that raised the change waits until the
		/// UI thread has applied it to the tree.
		/// </summary>
		private void OnGFileCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						// A Reset notification carries no item lists, so the whole tree is rebuilt
						// instead of patched.
						if(e.Action is NotifyCollectionChangedAction.Reset)
						{
							this.Reset();
							return;
						}

						// Removals run before additions. A Replace of A by B removes A's node and
						// then adds B's, and a Move of one item removes and re-adds it.
						if(e.OldItems != null)
						foreach(IGFile g in e.OldItems)
							this.Remove(g);

						if(e.NewItems != null)
						foreach(IGFile g in e.NewItems)
							this.Add(g);
						return;
					}
				)
			);
		}

		private void OnGRemoteFileCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						return;
					}
				)
			);
		}

		private void OnLadderAxisCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						// The axis folder is rebuilt from the whole LAC collection rather than
						// applying the single change. If the project, its MC, LAC or the axis
						// entry's view is missing, the change is dropped because there is no
						// folder to rebuild.
						if(this.Project?.MC?.LAC == null)
							return;

						if(this.mc_axisentry?.View == null)
							return;

						this.Reset(this.Project.MC.LAC, this.mc_axisentry.View);
						return;
					}
				)
			);
		}

		private void OnEtherCatSlaveCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						// This uses the same rebuild-the-folder approach as the axis handler, with
						// the EtherCat collection under LBC and the EtherCAT master entry.
						if(this.Project?.MC?.LBC?.EtherCat == null)
							return;

						if(this.mc_ethercatmasteentry?.View == null)
							return;

						this.Reset(this.Project.MC.LBC.EtherCat, this.mc_ethercatmasteentry.View);
						return;
					}
				)
			);
		}

		private void OnPbkCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// Library nodes are patched the same way as in OnGFileCollectionChanged, but directly on
		/// the thread that raised the event rather than through the Dispatcher.
		/// </summary>
		private void OnLibCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if(e.Action is NotifyCollectionChangedAction.Reset)
			{
				this.Reset();
				return;
			}
			
			if(e.OldItems != null)
			foreach(ILibrary l in e.OldItems)
				this.Remove(l);

			if(e.NewItems != null)
			foreach(ILibrary l in e.NewItems)
				this.Add(l);
		}

		private void OnUDVProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change of Indepentent matters here. InitializeStructure runs first so that
			// Reset repopulates the freshly built folder structure.
			if(e.PropertyName == "Indepentent")
				this.Dispatcher.Invoke
				(
					new Action
					(
						() =>
						{
							this.InitializeStructure();
							this.Reset();
							return;
						}
					)
				);
		}

		private void OnUDVScreensCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						// The four UDV handlers below share one pattern. With no UDV project or no
						// view for the target folder the change is ignored; otherwise that folder
						// is rebuilt from the full collection.
						if(this.UDVProject == null)
							return;

						if(this.udv_srnentry?.View == null)
							return;

						this.Reset(this.UDVProject.Screens, this.udv_srnentry.View);
						return;
					}
				)
			);
		}

		private void OnUDVWindowsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						if(this.UDVProject == null)
							return;

						if(this.udv_wndentry?.View == null)
							return;

						this.Reset(this.UDVProject.Windows, this.udv_wndentry.View);
						return;
					}
				)
			);
		}

		private void OnUDVHistoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						if(this.UDVProject == null)
							return;

						if(this.udv_hisentry?.View == null)
							return;

						this.Reset(this.UDVProject.Histories, this.udv_hisentry.View);
						return;
					}
				)
			);
		}

		private void OnUDVAlertsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke
			(
				new Action
				(
					() =>
					{
						if(this.UDVProject == null)
							return;

						if(this.udv_altentry?.View == null)
							return;

						this.Reset(this.UDVProject.Alerts, this.udv_altentry.View);
						return;
					}
				)
			);
		}

		/// <summary>
		/// PropertyChanging fires while the old Path is still set, so the node is removed from its
		/// old position here and re-added under the new Path by OnLadPropertyChanged. ignorepath
		/// suppresses both halves together.
		/// </summary>
		private void OnLadPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if(! (sender is ILad)) return;
			var lad = (ILad)sender;
			if(e.PropertyName.Equals("Path") && ! this.ignorepath)
				this.Remove(lad);
		}
		
		private void OnLadPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(! (sender is ILad)) return;
			var lad = (ILad)sender;
			if(e.PropertyName.Equals("Path") && ! this.ignorepath)
				this.Add(lad);
		}
		
		private void OnFbkPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if(! (sender is IFuncBlock)) return;
			var fbk = (IFuncBlock)sender;
			if(e.PropertyName.Equals("Path") && ! this.ignorepath)
				this.Remove(fbk);
		}
		
		private void OnFbkPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(! (sender is IFuncBlock)) return;
			var fbk = (IFuncBlock)sender;
			if(e.PropertyName.Equals("Path") && ! this.ignorepath)
				this.Add(fbk);
			// A change of the Code property refreshes the block's node at once.
			// FuncBlockChangedEventArgs notifications are instead delayed through fbkcounter.
			if(e.PropertyName.Equals("Code"))
				this.Reset(fbk);
		}
		
		private void OnStPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if(! (sender is ISt)) return;
			var st = (ISt)sender;
			if(e.PropertyName.Equals("Path") && ! this.ignorepath)
				this.Remove(st);
		}
		
		private void OnStPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(! (sender is ISt)) return;
			var st = (ISt)sender;
			if(e.PropertyName.Equals("Path") && ! this.ignorepath)
				this.Add(st);
		}
		
		/// <summary>
		/// Arms or restarts a countdown of 5 timer ticks for the block. Repeated code changes keep
		/// pushing it back, so the node is refreshed only after 5 ticks with no new change.
		/// </summary>
		private void OnFbkCodeChanged(object sender, FuncBlockChangedEventArgs e)
		{
			if(! (sender is IFuncBlock)) return;
			var fbk = (IFuncBlock)sender;
			// The lock on fbkcounter is shared with OnFbkTimer, so arming and counting down never
			// interleave on the dictionary.
			lock(this.fbkcounter)
			{
				if(! this.fbkcounter.ContainsKey(fbk))
					this.fbkcounter.Add(fbk, 5);
				else
					this.fbkcounter[fbk] = 5;
			}
		}
		
		/// <summary>
		/// Each tick decrements every pending countdown once and refreshes a block's node when its
		/// count reaches zero. For example, a block armed at 5 goes to 4, 3, 2 and 1, and is reset
		/// and dropped on the fifth tick.
		/// </summary>
		private void OnFbkTimer(object sender, EventArgs e)
		{
			lock(this.fbkcounter)
			{
				// The keys are copied with ToArray because the loop writes counts and removes
				// entries, which would invalidate a live enumerator over the dictionary.
				foreach(var fbk in this.fbkcounter.Keys.ToArray())
				{
					if(--this.fbkcounter[fbk] <= 0)
					{
						this.Reset(fbk);
						this.fbkcounter.Remove(fbk);
					}
				}
			}
		}

		/// <summary>
		/// Decides which Add entries appear. The Add menu needs exactly one selected ProjTreeItem
		/// that is none of the excluded list, network or instruction kinds or folders; each
		/// sub-item then depends on the item kind E and the folder kind F.
		/// </summary>
		private void OnTreeContextMenuOpened(object sender, RoutedEventArgs e)
		{
			var data = this.UI_Tree.SelectedItem?.Data;
			var datas = this.UI_Tree.SelectedItems.ToList();
			bool visible = (data != null)
				&& (data is ProjTreeItem)
				&& (datas != null)
				&& (datas.Count() == 1);

			if(visible)
			{
				var item = (ProjTreeItem)data;
				visible &= item.E != Enum_ProjTreeItem.MoniList;
				visible &= item.E != Enum_ProjTreeItem.InitList;
				visible &= item.E != Enum_ProjTreeItem.ElemList;
				visible &= item.E != Enum_ProjTreeItem.Network;
				visible &= item.E != Enum_ProjTreeItem.Inst;
				visible &= item.F != Enum_ProjTreeFolder.Program;
				visible &= item.F != Enum_ProjTreeFolder.Main;
				visible &= item.F != Enum_ProjTreeFolder.ElemList;
				visible &= item.F != Enum_ProjTreeFolder.InstAll;
			}

			if(visible)
			{
				var item = (ProjTreeItem)data;
				// isroot is false only inside Modbus and Modbus_SDO folders. Add Folder is
				// therefore offered for the other folders that passed the filter above, such as a
				// Sub folder, but not for those two.
				bool isroot = (item.F != Enum_ProjTreeFolder.Modbus) && (item.F != Enum_ProjTreeFolder.Modbus_SDO);

				this.mi_add_folder.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && isroot)
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_program.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.Sub))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_network.Visibility = ((item.E == Enum_ProjTreeItem.MainProgram)
					|| (item.E == Enum_ProjTreeItem.Program)
					|| (item.E == Enum_ProjTreeItem.Network))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_funcblock.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.FuncBlock))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_stblock.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.StBlock))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_modbus.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.Modbus))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_sdo_modbus.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.Modbus_SDO))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_udv_screen.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.UDV_Screen))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_udv_window.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.UDV_Window))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_udv_history.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.UDV_History))
					? Visibility.Visible : Visibility.Collapsed;
				// A UDV_Alert folder shows all three alert variants at once.
				this.mi_add_udv_bitalert.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.UDV_Alert))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_udv_cmpalert.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.UDV_Alert))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_udv_disalert.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.UDV_Alert))
					? Visibility.Visible : Visibility.Collapsed;
				this.mi_add_mc_plcaxis.Visibility = ((item.E == Enum_ProjTreeItem.Folder) && (item.F == Enum_ProjTreeFolder.PLCControlAxis))
					? Visibility.Visible : Visibility.Collapsed;
			}

			// The Add item and its separator stay hidden, even for a valid selection, when no
			// sub-item is visible. When visible is false, CheckHasItemsVis is not called and the
			// sub-items keep their earlier visibility.
			this.sp_add.Visibility
			= this.mi_add.Visibility
			= (visible && this.CheckHasItemsVis())
				? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Returns true at the first child of mi_add whose Visibility is Visible. It returns false
		/// when the menu has no items or none of them is Visible.
		/// </summary>
		private bool CheckHasItemsVis()
		{
			if(this.mi_add.HasItems)
			foreach(MenuItem mi in this.mi_add.Items)
				if(mi.Visibility == Visibility.Visible)
					return true;
			return false;
		}

		/// <summary>
		/// Moves keyboard focus to the tree on right click, before the context menu opens.
		/// </summary>
		private void UI_Tree_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			Keyboard.Focus(this.UI_Tree);
		}

		/// <summary>
		/// FindText is stored first because Find takes no argument.
		/// </summary>
		private void UI_SearchText_FindRequest(object sender, FindRequestEventArgs e)
		{
			this.FindText = e.Text;
			this.Find();
		}

		#endregion //Method_Observe

		#region Method

		/// <summary>
		/// Reapplies localized captions to the fixed entries. Where an entry holds an
		/// IProjTreeFolder, only its Name changes, which keeps the folder object and its password
		/// settings; otherwise the entry's Data is replaced by the plain resource string.
		/// </summary>
		public void IvLang()
		{
			this.prgentry.Data = Draverio.Common.Properties.Resources.Program;
			if(this.mainentry.Data is IProjTreeFolder)
				((IProjTreeFolder)(this.mainentry.Data)).Name = Draverio.Common.Properties.Resources.MainProgram;
			else
				this.mainentry.Data = Draverio.Common.Properties.Resources.MainProgram;

			if(this.sbrentry.Data is IProjTreeFolder)
				((IProjTreeFolder)(this.sbrentry.Data)).Name = Draverio.Common.Properties.Resources.SubProgram;
			else
				this.sbrentry.Data = Draverio.Common.Properties.Resources.SubProgram;

			if(this.fbkentry.Data is IProjTreeFolder)
				((IProjTreeFolder)(this.fbkentry.Data)).Name = Draverio.Common.Properties.Resources.FuncBlock;
			else
				this.fbkentry.Data = Draverio.Common.Properties.Resources.FuncBlock;

			this.mbsentry.Data = Draverio.Common.Properties.Resources.Modbus;
			this.sdombsentry.Data = Draverio.Common.Properties.Resources.Modbus_SDO;
			this.valelem.Data = Draverio.Common.Properties.Resources.ElemList;
			this.valinit.Data = Draverio.Common.Properties.Resources.InitList;
			this.valmoni.Data = Draverio.Common.Properties.Resources.MoniList;
			this.instentry.Data = Draverio.Common.Properties.Resources.Instruction;
			this.aichats.Data = Draverio.Common.Properties.Resources.AI_Chats;
			this.mc_gcodeentry.Data = Draverio.Common.Properties.Resources.MC_GCode_Folder;
			this.mc_gcodelocalentry.Data = Draverio.Common.Properties.Resources.MC_GCode_LocalFile;
			this.mc_gcoderemoteentry.Data = Draverio.Common.Properties.Resources.MC_GCode_RemoteFile;
			this.udv_srnentry.Data = Draverio.Common.Properties.Resources.UDV_Screen;
			this.udv_wndentry.Data = Draverio.Common.Properties.Resources.UDV_Window;
			this.udv_hisentry.Data = Draverio.Common.Properties.Resources.UDV_History;
			this.udv_altentry.Data = Draverio.Common.Properties.Resources.UDV_Alert;

			// After the captions change, the tree is updated, each instruction child's header is
			// refreshed, and Header is announced so bindings on this control update too.
			this.UI_Tree.Update();
			if(this.instentry?.View != null)
				foreach(MTreeCore item in this.instentry.View.Children)
					if(item.Data is ProjTreeItem)
						((ProjTreeItem)item.Data).IvHeaderChanged();
			this.IvProp("Header");
		}

		#endregion //Method
	}
}
