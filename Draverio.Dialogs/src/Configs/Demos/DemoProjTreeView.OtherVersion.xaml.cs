/*
 * Hosts the tree control for the demo project tree and fills it with a fixed hierarchy when the
 * control is constructed. Every node is created with its parent already in place, so each item's
 * dotted Path matches where it sits in the tree. Update later applies the configured tree font and
 * colors to the same control and then redraws it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Draverio.Dialogs.Generic;
using Draverio.Common;
using Draverio.Common.Extensions;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Extensions;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.Configs;
using Draverio.Common.Configs.Demos;

namespace Draverio.Dialogs.Configs.Demos
{
	/// <summary>
	/// デモプロジェクトツリービュー。
	/// </summary>
	public partial class DemoProjTreeView : UserControl
	{
		
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public DemoProjTreeView()
		{
			InitializeComponent();

			this.InitializeTree();
		}
		
		/// <summary>
		/// 初期化。
		/// </summary>
		protected void InitializeTree()
		{
			// C0, C1 and C2 hold the most recently added node at depths 0, 1 and 2, so each new
			// child is attached to the right parent.
			MTreeCore ROOT = this.UI_Tree.Core;
			MTreeCore C0 = null;
			MTreeCore C1 = null;
			MTreeCore C2 = null;
			DemoProjTreeItem item = null;

			// Set to true before the first Add and back to false after the last, so the whole
			// build happens with the tree frozen.
			this.UI_Tree.IsFreeze = true;
			
			// Each do/while(false) runs its body exactly once and only groups one node's creation.
			do	//プロジェクト.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.Project, Enum_DemoProjTreeFolder.Project, null, "Project");
				C0 = ROOT.Add(item);
			} while (false);
			do	//プログラム.
			{
				// The item's parent is taken from the tree node's Data, keeping the item's own
				// Parent chain in step with its position in the tree.
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.Project, Enum_DemoProjTreeFolder.Program, (DemoProjTreeItem)C0.Data, "Program");
				C1 = C0.Add(item);
			} while (false);
			do	//プログラム - メイン = Main.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.Project, Enum_DemoProjTreeFolder.Prg, (DemoProjTreeItem)C1.Data, "Main");
				C2 = C1.Add(item);
			} while (false);
			do	//プログラム - メイン - メイン項目 = Main
			{
				// The leaf is added under C2 without keeping the returned node, so C2 still points
				// at the "Main" folder afterwards.
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.Prg, Enum_DemoProjTreeFolder.none, (DemoProjTreeItem)C2.Data, "Main");
				C2.Add(item);
			} while (false);
			do	//プログラム - サブ = Sub.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.Project, Enum_DemoProjTreeFolder.Prg, (DemoProjTreeItem)C1.Data, "Sub");
				// C2 is reassigned to the new "Sub" folder, so Sub1 to Sub3 below land under it
				// rather than under "Main".
				C2 = C1.Add(item);
			} while (false);
			do	//プログラム - サブ - メイン項目 = Sub1.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.PrgItself, Enum_DemoProjTreeFolder.none, (DemoProjTreeItem)C2.Data, "Sub1");
				C2.Add(item);
			} while (false);
			do	//プログラム - サブ - メイン項目 = Sub2.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.PrgItself, Enum_DemoProjTreeFolder.none, (DemoProjTreeItem)C2.Data, "Sub2");
				C2.Add(item);
			} while (false);
			do	//プログラム - サブ - メイン項目 = Sub3.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.PrgItself, Enum_DemoProjTreeFolder.none, (DemoProjTreeItem)C2.Data, "Sub3");
				C2.Add(item);
			} while (false);
			do	//機能ブロック.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.Project, Enum_DemoProjTreeFolder.FuncBlock, (DemoProjTreeItem)C1.Data, "FuncBlock");
				// The FuncBlock folder hangs under "Program" (C1), not directly under "Project".
				C2 = C1.Add(item);
			} while (false);
			do	//機能ブロック - 機能ブロック項目 = Fbk1.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.FuncBlock, Enum_DemoProjTreeFolder.none, (DemoProjTreeItem)C2.Data, "Fbk1");
				C2.Add(item);
			} while (false);
			do	//機能ブロック - 機能ブロック項目 = Fbk2.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.FuncBlock, Enum_DemoProjTreeFolder.none, (DemoProjTreeItem)C2.Data, "Fbk2");
				C2.Add(item);
			} while (false);
			do	//機能ブロック - 機能ブロック項目 = Fbk3.
			{
				item = new DemoProjTreeItem(Enum_DemoProjTreeItem.FuncBlock, Enum_DemoProjTreeFolder.none, (DemoProjTreeItem)C2.Data, "Fbk3");
				C2.Add(item);
			} while (false);

			this.UI_Tree.IsFreeze = false;
		}

		/// <summary>
		/// 設定の反映。
		/// </summary>
		/// <param name="cfg">設定。</param>
		internal void Update(IAppConfig cfg)
		{
			// fUnit may be null. The font settings below are applied only when it is present,
			// while the list still receives a null foreground entry.
			FontUnit fUnit = cfg.GetFont(Enum_FontUsage.TreeElem);
			List<Brush> brushList = new List<Brush>();
			// Every lookup adds an entry even when it yields null, so each brush keeps a fixed
			// index in the list.
			brushList.Add(null);
			brushList.Add(fUnit?.Foreground);
			brushList.Add(cfg.GetColor(Enum_ColorUsage.TreeselectedItemBk, Enum_ColorStatus.Hover)?.Brush);
			brushList.Add(cfg.GetColor(Enum_ColorUsage.TreeselectedItemBk, Enum_ColorStatus.Focused)?.Brush);
			brushList.Add(cfg.GetColor(Enum_ColorUsage.TreeselectedItemFg, Enum_ColorStatus.Hover)?.Brush);
			brushList.Add(cfg.GetColor(Enum_ColorUsage.TreeselectedItemFg, Enum_ColorStatus.Focused)?.Brush);
			brushList.Add(cfg.GetColor(Enum_ColorUsage.TreeBk, Enum_ColorStatus.Tampered)?.Brush);
			brushList.Add(cfg.GetColor(Enum_ColorUsage.TreeselectedItemBk, Enum_ColorStatus.Focused)?.Brush);
			
			if(fUnit != null)
			{
				this.UI_Tree.FontSize = fUnit.FontSize;
				this.UI_Tree.FontFamily = fUnit.Family;
				this.UI_Tree.FontStyle = fUnit.Style;
				this.UI_Tree.FontStretch = fUnit.Stretch;
				this.UI_Tree.FontWeight = fUnit.Weight;
			}
			// The tree background is taken from the TreeBk color in its Hover state.
			this.UI_Tree.Background = cfg.GetColor(Enum_ColorUsage.TreeBk, Enum_ColorStatus.Hover)?.Brush;

			this.UI_Tree.BrushList = brushList;

			// Asks for the control to be re-rendered so that the new brushes take effect.
			this.UI_Tree.InvalidateVisual();
		}

	}
}
