/*
 * Keeps the project tree's nodes in step with the project's ladder programs, function blocks, ST
 * blocks, libraries and G-code files, and deletes selected tree items. Each Add wraps the object
 * in a ProjTreeItem, finds or creates its node under the matching root entry (by path, or appended
 * for the main program and libraries), may move it to a remembered index, then binds the item and
 * usually calls Reset to refresh it. Each Remove finds the node by path or by data reference and
 * detaches it from its parent. Delete branches on the selected item's kind: networks are batched
 * per owning ladder, while other kinds are gathered, confirmed by the user and then removed from
 * the project.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;
using Draverio.Dock;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Modbuses;
using System.Linq;
using Draverio.Core;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.UDVs;
using System.IO;
using Draverio.Core.Programs;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Common.Files;
using System.Windows.Controls.Primitives;
using Draverio.Common.MotionControls;
using static Draverio.Common.App;

namespace Draverio.View.Mains.ProjTrees;

public partial class ProjTree : UserControl, IMDockContent, INotifyPropertyChanged
{
	//====================================================
	//
	//====================================================

	/// <summary>
	/// プログラム登録
	/// </summary>
	/// <param name="lad"></param>
	protected void Add( ILad lad )
	{
		if( lad == null ) return;

		ProjTreeItem ti = null;
		MTreeCore res = null;

		int ins = -1;

		// The main program is appended straight under mainentry, while a subprogram is placed
		// under sbrentry by lad.Path, with _CreateSubProgramFolder building any folder along the
		// path.
		if( lad.IsMain )
		{
			      ti = new ProjTreeItem( Enum_ProjTreeItem.MainProgram, default( Enum_ProjTreeFolder ), lad );
			      res = this.mainentry.View?.Add( ti );
		}
		else
		{
			      ti = new ProjTreeItem( Enum_ProjTreeItem.Program, default( Enum_ProjTreeFolder ), lad );
			      res = this.sbrentry.View?.GetFromPath( lad.Path, _CreateSubProgramFolder, false );
		}

		// res stays null when the root entry has no View, so nothing is bound.
		if( ti != null && res != null )
		{
			// LadInsertIndics may hold a position for this lad, and the node is moved only if it
			// is in range. With 5 siblings, ins must be 0 to 3, so an ins of 4 leaves the node
			// where Add or GetFromPath put it.
			if  ( LadInsertIndics.TryGetValue( lad, out ins )
				&& res.Parent != null 
				&& ins >= 0 && ins < res.Parent.Children.Count - 1 )
			{
				var par = res.Parent;

				// Removing before inserting moves the node, so ins counts among the remaining
				// siblings.
				par.Remove( res );
				par.Insert( ins, res );
			}

			res.IsExpand = false;
			res.Data = ti;
			res.IsOrdered = false;
			this.Reset( lad, res );
		}
	}

	/// <summary>
	/// プログラム解除
	/// </summary>
	/// <param name="lad"></param>
	protected void Remove( ILad lad )
	{
		if( lad == null ) return;

		// Removing the main program clears the whole main entry rather than one node.
		if( lad.IsMain ) this.mainentry.View?.Clear();
		else
		{
			MTreeCore it = null;

			      it = this.sbrentry.View[ lad.Path ];

			// The parent is asked to remove the node's Data, not the node object itself.
			if( it != null )
				it.Parent.Remove( it.Data );
		}
	}

	/// <summary>
	/// プログラムの最新化
	/// </summary>
	/// <param name="lad"></param>
	public void Reset( ILad lad )
	{
		if( lad == null ) return;

		if( lad.IsMain )
		{
			// The main program node is not addressed by path, so it is found by comparing the
			// wrapped data's reference with lad.
			var mainitem = mainentry.View?.Children?.FirstOrDefault
					( _child => _child.Data is ProjTreeItem && ( ( ProjTreeItem )_child.Data ).Data == lad );

			if( mainitem != null )
			{
				this.Reset( lad, mainitem );
			}
		}
		else
		{
			// Subprogram nodes are looked up by their path through the view's indexer.
			var subitem = this.sbrentry.View[ lad.Path ];

			if( subitem != null )
				this.Reset( lad, subitem );
		}
	}

	protected void Add( Common.Programs.FuncBlocks.IFuncBlock fbk )
	{
		if( fbk == null ) return;
		// Nothing is added when the function block root has no view.
		if( this.fbkentry?.View == null ) return;

		var ti = new ProjTreeItem( Enum_ProjTreeItem.FuncBlock, default( Enum_ProjTreeFolder ), fbk );

		// A function block with an empty path gets no node.
		if( string.IsNullOrEmpty( fbk.Path ) ) return;

		      var res = this.fbkentry.View.GetFromPath( fbk.Path, _CreateFuncBlockFolder, false );

		if( ti != null && res != null )
		{
			// Same move rule as for programs, using FbkInsertIndics: the index must lie in 0 to
			// siblings minus 2.
			if  ( FbkInsertIndics.TryGetValue( fbk, out int ins )
				&& res.Parent != null 
				&& ins >= 0 && ins < res.Parent.Children.Count - 1 )
			{
				var par = res.Parent;

				par.Remove( res );
				par.Insert( ins, res );
			}

			res.IsExpand = false;
			res.Data = ti;
			res.IsOrdered = false;
			this.Reset( fbk, res );
		}
	}

	protected void Remove( Common.Programs.FuncBlocks.IFuncBlock fbk )
	{
		if( fbk == null ) return;

		      var it = this.fbkentry.View[ fbk.Path ];

		if( it != null )
			it.Parent?.Remove( it.Data );
	}

	protected void Add( Common.Programs.STs.ISt st )
	{
		if( st == null ) return;
		if( this.stentry?.View == null ) return;

		var ti = new ProjTreeItem( Enum_ProjTreeItem.StBlock, default( Enum_ProjTreeFolder ), st );

		// An ST block with an empty path gets no node.
		if( string.IsNullOrEmpty( st.Path ) ) return;

		      var res = this.stentry.View.GetFromPath( st.Path, _CreateStBlockFolder, false );

		if( ti != null && res != null )
		{
			// StInsertIndics supplies the remembered position, under the same range rule as for
			// programs.
			if  ( StInsertIndics.TryGetValue( st, out int ins )
				&& res.Parent != null 
				&& ins >= 0 && ins < res.Parent.Children.Count - 1 )
			{
				var par = res.Parent;

				par.Remove( res );
				par.Insert( ins, res );
			}

			// The node is bound here without a Reset call.
			res.IsExpand = false;
			res.Data = ti;
			res.IsOrdered = false;
		}
	}

	protected void Remove( Common.Programs.STs.ISt st )
	{
		if( st == null ) return;

		      var it = this.stentry.View[ st.Path ];

		if( it != null )
			it.Parent?.Remove( it.Data );
	}

	/// <summary>
	/// プログラムの最新化
	/// </summary>
	/// <param name="fbk"></param>
	public void Reset( Common.Programs.FuncBlocks.IFuncBlock fbk )
	{
		if( fbk == null ) return;

		// The function block node is looked up by path, and Reset is skipped when none exists.
		var item = this.fbkentry.View[ fbk.Path ];

		if( item != null )
			this.Reset( fbk, item );
	}

	/// <summary>
	/// ライブラリを登録
	/// </summary>
	/// <param name="lib"></param>
	protected void Add( ILibrary lib )
	{
		if( lib == null )
			return;

		// Libraries have no path or remembered index and are simply appended under refentry.
		var ti = new ProjTreeItem( Enum_ProjTreeItem.Reference, default( Enum_ProjTreeFolder ), lib );

		var res = this.refentry.View?.Add( ti );

		if( res != null )
		{
			res.IsExpand = false;
			res.Data = ti;
			res.IsOrdered = false;
			this.Reset( lib, res );
		}
	}

	/// <summary>
	/// ライブラリを解除
	/// </summary>
	/// <param name="lib"></param>
	protected void Remove( ILibrary lib )
	{
		if( this.refentry.View == null ) return;

		// Library nodes are found by reference equality between the wrapped data and lib.
		var item = this.refentry.View.Children.FirstOrDefault( _child => _child.Data is ProjTreeItem && ( ( ProjTreeItem )_child.Data ).Data == lib );

		if( item == null ) return;

		item.Parent.Remove( item.Data );
	}

	//----------------------------------------------------
	//
	// ITMM>
	//
	//----------------------------------------------------

	/// <summary>
	/// ファイルの登録
	/// </summary>
	/// <param name="file"></param>
	protected void Add( Common.MotionControls.GCode.IGFile file )
	{
		if( file == null ) return;

		// G-code files need the local G-code entry to exist.
		if( this.mc_gcodelocalentry == null )
			return;

		var gcif = new ProjTreeItem( Enum_ProjTreeItem.MC_GCode, default( Enum_ProjTreeFolder ), file );

		// The node is placed by TreePath, with _CreateGCodeFolder building folders. No remembered
		// index or Reset is applied.
		var res = this.mc_gcodelocalentry.View.GetFromPath( file.TreePath, _CreateGCodeFolder, true );

		if( gcif != null && res != null )
		{
			res.IsExpand = false;
			res.Data = gcif;
			res.IsOrdered = false;
		}
	}

	protected void Remove( Common.MotionControls.GCode.IGFile file )
	{
		if( this.mc_gcodelocalentry == null )
			return;

		// The G-code node is looked up by the same TreePath used when it was added.
		var it = this.mc_gcodelocalentry.View[ file.TreePath ];

		if( it == null ) return;

		it.Parent.Remove( it.Data );
	}

	//----------------------------------------------------
	//
	// <ITMM
	//
	//----------------------------------------------------

	/// <summary>
	/// プロジェクトツリーの削除
	/// </summary>
	/// <param name="items"></param>
	public void Delete( IProjTreeItem selected, IEnumerable < IProjTreeItem > items )
	{
		// Networks are grouped by owning ladder into one LadCmdN each, so every ladder receives a
		// single CmdSync carrying all its removals. This branch asks no confirmation.
		if( selected.E == Enum_ProjTreeItem.Network )
		{
			var dic = new Dictionary< ILad, LadCmdN >();

			foreach( var ch in items )
			{
				if( ch.Data is ILadNet )
				{
					var net = ( ILadNet )ch.Data;

					LadCmdN cmdn = null;

					try
					{
						// A network with no parent ladder is skipped.
						if( net.Parent == null ) continue;

						if( !dic.TryGetValue( net.Parent, out cmdn ) )
						{
							cmdn = new LadCmdN( ( Lad )net.Parent );
							dic.Add( net.Parent, cmdn );
						}

						// An exception here, such as a failed cast to Lad or LadNet, is swallowed
						// and the loop moves on to the next item.
						cmdn.Removes.Add( ( LadNet )net );
						cmdn.RemoveIDs.Add( net.ID );
					}
					catch ( Exception exc ){}
				}
			}

			foreach( var v in dic.Values )
			{
				// Each ladder applies its batched removal command through CmdSync.
				v.Parent?.CmdSync( v );
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.Program
			|| selected.F == Enum_ProjTreeFolder.Sub
			)
		{
			var lads = new List< ILad>();
			// One tick from MC.CreateTick is shared by every gather call of this deletion.
			int tick = MC.CreateTick();

			foreach( var ch in items )
			{
				if( ( ch ).View != null )
				{
					_GatherLads( ( ch ).View, lads, tick );
				}
			}

			// Ladders are gathered before the prompt. If the user declines, neither the project
			// nor the tree changes.
			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				// IsFreeze is set while the project removals and node detachments run and is
				// cleared afterwards.
				this.IsFreeze = true;

				foreach( var v in lads )
				{
					this.Project.RemoveLad( v );
				}

				// After the project removals, each selected node is detached from its parent.
				// Items whose View is null are skipped.
				foreach( var ch in items )
				{
					( ch ).View?.Parent?.Remove( ch );
				}

				this.IsFreeze = false;
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.FuncBlock
			|| selected.F == Enum_ProjTreeFolder.FuncBlock
			)
		{
			// Same gather-confirm-remove sequence as for programs, applied to function blocks and
			// their folders.
			List< Common.Programs.FuncBlocks.IFuncBlock > fbks = new List< Common.Programs.FuncBlocks.IFuncBlock >();
			int tick = MC.CreateTick();

			foreach( var ch in items )
			{
				if( ( ch ).View != null )
				{
					_GatherFbks( ( ch ).View, fbks, tick );
				}
			}

			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				this.IsFreeze = true;

				foreach( var v in fbks )
				{
					this.Project.RemoveFbk( v );
				}

				foreach( var ch in items )
				{
					( ch ).View?.Parent?.Remove( ch );
				}

				this.IsFreeze = false;
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.StBlock
			|| selected.F == Enum_ProjTreeFolder.StBlock
			)
		{
			// Same sequence for ST blocks and their folders.
			List< Common.Programs.STs.ISt > sts = new List< Common.Programs.STs.ISt >();
			int tick = MC.CreateTick();

			foreach( var ch in items )
			{
				if( ( ch ).View != null )
				{
					_GatherSts( ( ch ).View, sts, tick );
				}
			}

			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				this.IsFreeze = true;

				foreach( var v in sts )
				{
					this.Project.RemoveSt( v );
				}

				foreach( var ch in items )
				{
					( ch ).View?.Parent?.Remove( ch );
				}

				this.IsFreeze = false;
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.Modbus )
		{
			// Only items whose data is an IModbus are collected.
			var mbs = new List< IModbus >();

			foreach( var ch in items )
			{
				if( ch.Data is IModbus )
				{
					var mb = ( IModbus )ch.Data;

					mbs.Add( mb );
				}
			}

			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				this.IsFreeze = true;

				foreach( var v in mbs )
				{
					this.Project.Modbus.Remove( v );
				}

				// On Yes, the Modbus tab is closed and a recompile notice is raised, even if no
				// item was collected.
				this.IsFreeze = false;

				// モードバスのタブを閉じます
				MW.MainTab.Item_Remove( this.Project.Modbus );
				// それに合わせた再コンパイルを促す
				MC.Pro.NoticeModifyModbus();
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.Modbus_SDO )
		{
			// Same as the Modbus branch, using the SDO Modbus collection, tab and notice.
			var mbs = new List< ISDOModbus >();

			foreach( var ch in items )
			{
				if( ch.Data is ISDOModbus )
				{
					var mb = ( ISDOModbus )ch.Data;

					mbs.Add( mb );
				}
			}

			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				this.IsFreeze = true;

				foreach( var v in mbs )
				{
					this.Project.SDOModbus.Remove( v );
				}

				this.IsFreeze = false;

				// モードバスのタブを閉じます
				MW.MainTab.Item_Remove( this.Project.SDOModbus );
				// それに合わせた再コンパイルを促す
				MC.Pro.NoticeModifySDOModbus();
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.UDV_Screen )
		{
			// UDV screens are removed from UDVProject rather than Project. No tree node is
			// detached in this branch.
			var screens = new List< IUDVScreen >();

			foreach( var ch in items )
			{
				if( ch.Data is IUDVScreen )
				{
					var item = ( IUDVScreen )ch.Data;

					screens.Add( item );
				}
			}

			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				this.IsFreeze = true;

				foreach( var v in screens )
				{
					this.UDVProject.Screens.Remove( v );
				}

				this.IsFreeze = false;
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.UDV_Window )
		{
			// UDV windows follow the same pattern, removed from UDVProject.Windows.
			var windows = new List< IUDVWindow >();

			foreach( var ch in items )
			{
				if( ch.Data is IUDVWindow )
				{
					var item = ( IUDVWindow )ch.Data;

					windows.Add( item );
				}
			}

			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				this.IsFreeze = true;

				foreach( var v in windows )
				{
					this.UDVProject.Windows.Remove( v );
				}

				this.IsFreeze = false;
			}
		}
		else
		if  ( selected.E == Enum_ProjTreeItem.UDV_History )
		{
			// UDV histories follow the same pattern, removed from UDVProject.Histories.
			var histories = new List< Common.UDVs.Histories.IUDVHistory >();

			foreach( var ch in items )
			{
				if( ch.Data is Common.UDVs.Histories.IUDVHistory )
				{
					var item = ( Common.UDVs.Histories.IUDVHistory )ch.Data;

					histories.Add( item );
				}
			}

			if( MW.ShowYesNo( Common.Properties.Resources.Message_DeleteNeverRecovery ) == Enum_MessageBoxResult.Yes )
			{
				this.IsFreeze = true;

				foreach( var v in histories )
				{
					this.UDVProject.Histories.Remove( v );
				}

				this.IsFreeze = false;
			}
		}
	}
}
