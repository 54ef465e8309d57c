/*
 * Builds the view's context menus, sets up its helper collections and flow viewers, and turns the
 * current selection in Lad.Select into scan items and scroll positions for ladder, STL and FBD
 * programs. Every scan item pairs a network with an X/Y cell, and LadScanner converts it to the
 * coordinates that UI_In scrolls to. ScrollIntoView and ScrollCenter work in the same order: enter
 * the network's container in the SFC if there is one, expand a collapsed network and call Update,
 * then read coordinates by program type. When MC.GXW3Pro is non-null, ScrollCenter passes the
 * selection to GXW3LV.ActivedItem and then keeps going. ScrollCenterAndSelect and
 * ScrollCenterAndSpot pass it on and return without changing this view. CV_Out_CastOut and
 * CV_Out_HideAll control what stays on the output canvas and which popups are visible.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.ImageBooster;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.LLM.Gens;
using Draverio.MarkDown.Core;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.Ladders.ImageBooster;
using Draverio.View.Programs.Ladders.Inputs;
using Draverio.View.Programs.Ladders.SpotBoards;
using Draverio.View.Programs.STs;
using Draverio.View.Programs.STLs;
using Draverio.View.UDVs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Draverio.View.Programs.Ladders
{
    public partial class LadView : UserControl, ILadView
    {
        /// <summary>
        /// 右クリックメニューのアイテムを初期化する。
        /// </summary>
        protected void InitializeRowMenu()
        {
            // Each call replaces the rowmenu field with a new menu. The insert and remove entries
            // are parent items with submenus, and each item is bound to the command returned for
            // its Enum_MUICommand value.
            this.rowmenu = new ContextMenu();
            MenuItem row_insert = new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertRow) };
            row_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertRowBefore) });
            row_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertRowAfter) });
            row_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertRowNets) });
            this.rowmenu.Items.Add(row_insert);
            MenuItem row_remove = new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveRow) };
            row_remove.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveRowRelate) });
            row_remove.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveRow) });
            row_remove.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveRowWithStep) });
            this.rowmenu.Items.Add(row_remove);
            this.rowmenu.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveNetworkWithOneRow) });
            // With the view as PlacementTarget, the menu is placed relative to this control.
            this.rowmenu.PlacementTarget = this;
        }

        /// <summary>
        /// 右クリックメニューのアイテムを初期化する。
        /// </summary>
        protected void InitializeColumnMenu()
        {
            // The column menu has a single Insert parent with before/after children, plus a flat
            // Remove entry; no separators are used.
            this.columnmenu = new ContextMenu();
            MenuItem col_insert = new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertColumn) };
            col_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertColumnBefore) });
            col_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertColumnAfter) });
            this.columnmenu.Items.Add(col_insert);
            this.columnmenu.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveColumn) });
            this.columnmenu.PlacementTarget = this;
        }

        protected void InitializeNetworkMenu()
        {
            // Same layout as the row menu: an Insert submenu and a Remove submenu, followed by
            // three flat commands (expand and the two AI network commands).
            this.networkmenu = new ContextMenu();
            MenuItem net_insert = new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertNetwork) };
            net_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertNetworkBefore) });
            net_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertNetworkAfter) });
            net_insert.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.InsertNetwork) });
            this.networkmenu.Items.Add(net_insert);
            MenuItem net_remove = new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveNetwork) };
            net_remove.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveNetworkWithRelation) });
            net_remove.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveNetwork) });
            net_remove.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.RemoveNetworkWithStep) });
            this.networkmenu.Items.Add(net_remove);
            this.networkmenu.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.ExpandNetwork) });
            this.networkmenu.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.AIAdvanceDetailNetwork) });
            this.networkmenu.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.AIGenerateLadProgram) });
            this.networkmenu.PlacementTarget = this;
        }

        /// <summary>
        /// ストリング・テキストエディタ・バーの右クリックメニューを初期化する。
        /// </summary>
        public void InitializeSTBMenu()
        {
            // Standard editing commands come first, then the AI cell command. Separators split
            // undo/redo, clipboard/delete and the AI command into three groups.
            this.stbmenu = new ContextMenu();
            this.stbmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Undo });
            this.stbmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Redo });
            this.stbmenu.Items.Add(new Separator());
            this.stbmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Cut });
            this.stbmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Copy });
            this.stbmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Paste });
            this.stbmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Delete });
            this.stbmenu.Items.Add(new Separator());
            this.stbmenu.Items.Add(new MenuItem() { Command = MC.GetCommand(Enum_MUICommand.AIGenerateLadCell) });
            this.stbmenu.PlacementTarget = this;
        }

        /// <summary>
        /// 対象選択のメニューを初期化する。
        /// </summary>
        public void InitializeInstSelMenu()
        {
            // Before a rebuild, the old menu is taken apart. Click handlers are detached so the
            // discarded items no longer point back to this view, and the headers are cleared to
            // drop their select-item objects. The casts hold because only this method fills the
            // menu, and only with MenuItems.
            if (this.instselmenu != null)
            {
                foreach (var item in this.instselmenu.Items)
                {
                    var mi_os = (MenuItem)item;
                    foreach (var item2 in mi_os.Items)
                    {
                        var mi_ut = (MenuItem)item2;
                        mi_ut.Click -= this.MI_Type_Click;
                        mi_ut.Header = null;
                    }
                    mi_os.Header = null;
                    mi_os.Items.Clear();
                }
                this.instselmenu.Items.Clear();
            }
            // list maps an outline's integer value to its top-level menu item, so all unit types
            // with the same outline end up under one parent.
            var list = new List<MenuItem>();
            this.instselmenu = new ContextMenu();
            foreach (var ut in LadUnitType.List)
            {
                // Null entries, unused types and types without an outline are skipped, so they
                // never appear in the menu.
                if (ut != null)
                {
                    if (ut.IsUsed)
                    {
                        var os = ut.Outline;
                        if (os != null)
                        {
                            var osValue = (int)os.E;
                            // The list is padded with nulls up to the outline's index. Example: if
                            // the first type seen has outline value 3, the list becomes four nulls
                            // and slot 3 is then filled.
                            while (osValue >= list.Count)
                            {
                                list.Add(null);
                            }
                            var mi_os = list[osValue];
                            // A parent is created the first time its outline appears. The order of
                            // the top-level items therefore follows the order of first appearance
                            // in LadUnitType.List, not the outline value.
                            if (mi_os == null)
                            {
                                mi_os = new MenuItem();
                                mi_os.Header = new OutlineSelectItem(os);
                                this.instselmenu.Items.Add(mi_os);
                                list[osValue] = mi_os;
                            }

                            var mi_ut = new MenuItem();
                            mi_ut.Header = new UnitTypeSelectItem(ut);
                            // Each leaf routes to MI_Type_Click. This is the handler the rebuild
                            // above detaches again.
                            mi_ut.Click += this.MI_Type_Click;
                            mi_os.Items.Add(mi_ut);
                        }
                    }
                }
            }
        }

        protected void InitializeBooster()
        {
            // Starts as an empty map from image kind to image; nothing is added here.
            this.booster = new Dictionary<Enum_LadViewFrameworkImage, LadViewFrameworkImage>();
        }

        /// <summary>
        /// ストリングエディタの生成帯を初期する。
        /// </summary>
        protected void InitializeStEditors()
        {
            // All three collections start empty on each call, which replaces any earlier contents.
            this.steditor_frees = new List<StEditor>();
            this.steditor_useds = new List<StEditor>();
            this.stb_visibleds = new HashSet<ISTB>();
        }

        protected void InitializeFlowViewer()
        {
            // Both viewers are created together, and their FlowChanged events are routed to
            // separate ladder and FBD handlers on this view.
            this.ladflowviewer = new LadBoolFlowViewer();
            this.fbdflowviewer = new FbdBoolFlowViewer();
            this.ladflowviewer.FlowChanged += this.OnLadCellFlowChanged;
            this.fbdflowviewer.FlowChanged += this.OnFbdCellFlowChanged;
        }

        /// <summary>
        /// キャンバスからスポットボード以外の子供を取り出す。
        /// </summary>
        protected void CV_Out_CastOut()
        {
            // The children are copied to an array before Clear so the loop does not enumerate a
            // collection that is being changed.
            var array = this.CV_Out.Children.Cast<UIElement>().ToArray();
            this.CV_Out.Children.Clear();
            foreach (var item in array)
            {
                // Children that are not FrameworkElements are neither re-added nor passed on, so
                // they leave the canvas.
                if (item is FrameworkElement fitem)
                {
                    if (fitem is LadSpotBoard)
                    {
                        // Spot boards go back onto the canvas in their original relative order.
                        this.CV_Out.Children.Add(fitem);
                    }
                    else
                    {
                        // Every other FrameworkElement is handed to MW.Add with the value 4 and
                        // does not return to CV_Out.
                        MW.Add(4, fitem);
                    }
                }
            }
        }

        /// <summary>
        /// キャンバスに置かれている全てのデータボックスを閉じる。
        /// </summary>
        protected void CV_Out_HideAll()
        {
            // All popup flags are cleared first, and the spot board's core is dropped along with
            // its flag.
            this.IsSelectorOpened = false;
            this.IsLineOpened = false;
            this.IsValBoxOpened = false;
            this.IsTableBoxOpened = false;
            this.IsTitleBoxOpened = false;
            this.IsCommentOpened = false;
            this.IsBoolOpened = false;
            this.SpotBoardCore = null;
            this.IsSpotOpened = false;
            // Line, selector and value box get their tick counters zeroed as well as being
            // collapsed. Title box and comment are only collapsed.
            this.UI_Line.Tick = 0;
            this.UI_Line.TickList = 0;
            this.UI_Line.Visibility = Visibility.Collapsed;
            this.UI_Selector.Tick = 0;
            this.UI_Selector.TickSub = 0;
            this.UI_Selector.Visibility = Visibility.Collapsed;
            this.UI_ValBox.Tick = 0;
            this.UI_ValBox.TickList = 0;
            this.UI_ValBox.Visibility = Visibility.Collapsed;
            this.UI_TitleBox.Visibility = Visibility.Collapsed;
            this.UI_Comment.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 現在選択されているラダー・スキャン済みアイテムを出力する。<br />
        /// ラダープログラムでない場合はnull。
        /// </summary>
        public ILadScanItem GetSelectedLadScanItem()
        {
            // Returns null when there is no document or selection, or when the program is not a
            // ladder.
            if (this.Lad?.Select == null)
            {
                return null;
            }
            if (this.Lad.ProgType != Enum_ProgramType.Lad)
            {
                return null;
            }
            // An open value box takes precedence over the grid selection: its LadVal is looked up
            // in LadScanner and that result is returned as is, even if the lookup yields null.
            if (this.IsValBoxOpened)
            {
                var val = this.UI_ValBox.LadVal;
                return this.LadScanner.GetLadItem(val);
            }
            // Single and Table selections give a unit item at the selection's net and cell, with 0
            // as the last argument.
            if (this.Lad.Select.E == Enum_ILadSelect.Single)
            {
                return new LadScanItem(Enum_ILadScanItem.Unit, this.Lad.Select.Net, this.Lad.Select.X, this.Lad.Select.Y, 0);
            }
            if (this.Lad.Select.E == Enum_ILadSelect.Table)
            {
                return new LadScanItem(Enum_ILadScanItem.Unit, this.Lad.Select.Net, this.Lad.Select.X, this.Lad.Select.Y, 0);
            }
            // A range selection (Multi) gives a unit scan item at the same position. No row kind is used
            // here.
            if (this.Lad.Select.E == Enum_ILadSelect.Multi)
            {
                return new LadScanItem(Enum_ILadScanItem.Unit, this.Lad.Select.Net, this.Lad.Select.X, this.Lad.Select.Y, 0);
            }
            // Any other selection kind, such as MultiTable or a cross-network selection, gives
            // null.
            return null;
        }

        /// <summary>
        /// 現在選択されているSTL・スキャン済みアイテムを出力する。<br />
        /// STLプログラムでない場合はnull。
        /// </summary>
        public IStlScanItem GetSelectedStlScanItem()
        {
            // Same guards as the ladder version, but checked against the STL program type.
            if (this.Lad?.Select == null)
            {
                return null;
            }
            if (this.Lad.ProgType != Enum_ProgramType.Stl)
            {
                return null;
            }
            // Single, table and range selections all map to an STL row item.
            if (this.Lad.Select.E == Enum_ILadSelect.Single)
            {
                // The item is built on the network's StlNet rather than on the network itself.
                return new StlScanItem(Enum_IStlScanItem.Unit, this.Lad.Select.Net.StlNet, this.Lad.Select.X, this.Lad.Select.Y);
            }
            if (this.Lad.Select.E == Enum_ILadSelect.Table)
            {
                return new StlScanItem(Enum_IStlScanItem.Unit, this.Lad.Select.Net.StlNet, this.Lad.Select.X, this.Lad.Select.Y);
            }
            if (this.Lad.Select.E == Enum_ILadSelect.Multi)
            {
                return new StlScanItem(Enum_IStlScanItem.Unit, this.Lad.Select.Net.StlNet, this.Lad.Select.X, this.Lad.Select.Y);
            }
            // Selection kinds other than these three give null.
            return null;
        }

        /// <summary>
        /// 現在選択されているファンクションブロック図・スキャン済みアイテムを出力する。<br />
        /// ファンクションブロック図プログラムでない場合はnull。
        /// </summary>
        public IFbdScanItem GetSelectedFbdScanItem()
        {
            if (this.Lad?.Select == null)
            {
                return null;
            }
            if (this.Lad.ProgType != Enum_ProgramType.Fbd)
            {
                return null;
            }
            // Unlike the ladder version, the value box wins only if the value, its unit and the
            // unit's parent network all exist. Otherwise the code falls through to the grid
            // selection.
            if (this.IsValBoxOpened)
            {
                var val = this.UI_ValBox.FbdVal;
                var unit = val?.Parent;
                if (val != null && unit != null)
                {
                    if (unit.Parent != null)
                    {
                        // The cell is the unit's position plus the value's offset within it.
                        // Example: a unit at (4,2) with a value at (1,0) gives the item (5,2) in
                        // the unit's parent network.
                        return new FbdScanItem(Enum_IFbdScanItem.Unit, unit.Parent, unit.X + val.X, unit.Y + val.Y);
                    }
                }
            }
            if (this.Lad.Select.E == Enum_ILadSelect.Single)
            {
                // Single and Table selections use the network's FbdNet at the selection's cell.
                return new FbdScanItem(Enum_IFbdScanItem.Unit, this.Lad.Select.Net.FbdNet, this.Lad.Select.X, this.Lad.Select.Y);
            }
            if (this.Lad.Select.E == Enum_ILadSelect.Table)
            {
                return new FbdScanItem(Enum_IFbdScanItem.Unit, this.Lad.Select.Net.FbdNet, this.Lad.Select.X, this.Lad.Select.Y);
            }
            // A range selection (Multi) gives an FBD unit item at the same position.
            if (this.Lad.Select.E == Enum_ILadSelect.Multi)
            {
                return new FbdScanItem(Enum_IFbdScanItem.Unit, this.Lad.Select.Net.FbdNet, this.Lad.Select.X, this.Lad.Select.Y);
            }
            // Any other selection kind gives null.
            return null;
        }

        public void SelectIntoView()
        {
            // A null document or selection matches no case, so nothing scrolls.
            switch (this.Lad?.Select?.E)
            {
                case Enum_ILadSelect.Single:
                case Enum_ILadSelect.Multi:
                    // Single and range selections scroll to the selected cell itself.
                    this.ScrollIntoView(this.Lad.Select.Net, this.Lad.Select.X, this.Lad.Select.Y);
                    return;

                case Enum_ILadSelect.Table:
                case Enum_ILadSelect.MultiTable:
                    // Table selections go through TableIntoView instead of the cell scroll.
                    this.TableIntoView(this.Lad.Select.Net, this.Lad.Select.X, this.Lad.Select.Y);
                    return;

                // A selection across networks scrolls to the top of the network when the network is the N0
                // end of the selection, and to its bottom (row Height) when it is N1. If both
                // match, both scrolls run and the bottom one wins.
                case Enum_ILadSelect.MuitiCross:
                    if (this.Lad.Select.Net != null)
                    {
                        if (this.Lad.Select.Net.ID == this.Lad.Select.N0)
                        {
                            this.ScrollIntoView(this.Lad.Select.Net, 0, 0);
                        }
                        if (this.Lad.Select.Net.ID == this.Lad.Select.N1)
                        {
                            this.ScrollIntoView(this.Lad.Select.Net, 0, this.Lad.Select.Net.Height);
                        }
                    }
                    return;
            }
        }

        public void SelectCenter()
        {
            // Only a Single selection is centered; every other kind, or no selection, is ignored.
            switch (this.Lad?.Select?.E)
            {
                case Enum_ILadSelect.Single:
                    this.ScrollCenter(this.Lad.Select.Net, this.Lad.Select.X, this.Lad.Select.Y);
                    return;
            }
        }

        public void SelectNetworkTodo(LLM_AnswerTodo todo, MMDParagraph md_root)
        {
            this.netsel_todo = todo;
            this.netsel_todo_data = md_root;
            this.netsel_todo_import_file = null;
            this.UI_NetSelector.Message = Common.Properties.Resources.SelectNetworkToGenAIProgram;
            // Opening the network selector is the last step, after the message and the pending
            // data are in place.
            this.IsNetSelectorOpened = true;
        }

        public void SelectNetworkTodo(LLM_AnswerTodo todo, string filename)
        {
            this.netsel_todo = todo;
            this.netsel_todo_data = null;
            // The file name is stored in place of markdown data, which is set to null.
            this.netsel_todo_import_file = filename;
            this.UI_NetSelector.Message = Common.Properties.Resources.SelectNetworkToGenAIProgram;
            this.IsNetSelectorOpened = true;
        }

        public void ScrollIntoView(ILadNet net, int nx, int ny)
        {
            // Does nothing if the network has no parent or if LadScanner is not yet available.
            var lad = net?.Parent;
            if (lad == null)
            {
                return;
            }
            if (this.LadScanner == null)
            {
                return;
            }
            // If the program is inside an SFC, the SFC selection first moves to the cell that
            // contains this network.
            if (lad.Sfc != null)
            {
                var contain = lad.Sfc.GetContain(net);
                if (contain != null)
                {
                    lad.Sfc.Select.Enter(contain.X, contain.Y);
                }
            }

            // A collapsed network is expanded and the view updated before any coordinate is read
            // from LadScanner.
            if (!net.IsExpand)
            {
                net.IsExpand = true;
                this.Update();
            }

            switch (this.Lad?.ProgType)
            {
                case Enum_ProgramType.Lad:
                    {
                        var item = new LadScanItem(Enum_ILadScanItem.Unit, net, nx, ny, 0);
                        // Two items are used for the same cell, with 0 and 2 as the last argument.
                        // When ny is past the last row (ny >= net.Count), the second item's YI is
                        // reset to 0.
                        var item2 = new LadScanItem(Enum_ILadScanItem.Unit, net, nx, ny, 2);
                        if (ny >= net.Count)
                        {
                            item2.YI = 0;
                        }
                        var x = this.LadScanner.GetX(item);
                        var y = this.LadScanner.GetY(item);
                        var y2 = this.LadScanner.GetY(item2);
                        // If the first position is at or above UI_In.Y, the view scrolls there.
                        if (y <= this.UI_In.Y)
                        {
                            this.UI_In.ScrollIntoView(x, y);
                            break;
                        }
                        // If the second position reaches UI_In.Y + UI_In.VH - 1 or beyond, the
                        // view scrolls to it. Example: with Y=100 and VH=50 the limit is 149, so
                        // y=120 and y2=160 scroll to 160, while y=120 and y2=140 fall through.
                        if (y2 >= this.UI_In.Y + this.UI_In.VH - 1)
                        {
                            this.UI_In.ScrollIntoView(x, y2);
                            break;
                        }
                        // If neither edge is crossed, the view still scrolls to the first
                        // position.
                        this.UI_In.ScrollIntoView(x, y);
                    }
                    break;

                case Enum_ProgramType.Stl:
                    {
                        // STL and FBD compute a single position from their own net form and scroll
                        // to it without checking edges.
                        var item = new StlScanItem(Enum_IStlScanItem.Unit, net.StlNet, nx, ny);
                        var x = this.LadScanner.GetX(item);
                        var y = this.LadScanner.GetY(item);
                        this.UI_In.ScrollIntoView(x, y);
                    }
                    break;

                case Enum_ProgramType.Fbd:
                    {
                        var item = new FbdScanItem(Enum_IFbdScanItem.Unit, net.FbdNet, nx, ny);
                        var x = this.LadScanner.GetX(item);
                        var y = this.LadScanner.GetY(item);
                        this.UI_In.ScrollIntoView(x, y);
                    }
                    break;
            }
        }

        public void ScrollCenter(ILadNet net, int nx, int ny)
        {
            var lad = net?.Parent;
            if (lad == null)
            {
                return;
            }
            // The SFC container is entered before anything else, the same as in ScrollIntoView.
            if (lad.Sfc != null)
            {
                var contain = lad.Sfc.GetContain(net);
                if (contain != null)
                {
                    lad.Sfc.Select.Enter(contain.X, contain.Y);
                }
            }

            // When MC.GXW3Pro is set, the matching entry in its Lads (the one whose Lad is this
            // network's parent) selects the cell, and the active item scrolls to it. This method
            // does not return afterwards, so this view still centers below.
            if (MC.GXW3Pro != null)
            {
                var glad = MC.GXW3Pro.Lads.FirstOrDefault(_gxwlad => _gxwlad.Lad == net.Parent);
                glad?.SelectOrigin(net, nx, ny);
                GXW3LV.ActivedItem?.SelectIntoView();
            }

            // Unlike ScrollIntoView, the LadScanner check comes only after the SFC and GXW3Pro
            // steps, so those steps run even when this view cannot scroll.
            if (this.LadScanner == null)
            {
                return;
            }
            if (!net.IsExpand)
            {
                net.IsExpand = true;
                this.Update();
            }
            switch (this.Lad?.ProgType)
            {
                case Enum_ProgramType.Lad:
                    {
                        // The ladder item here is built with 1 as its last argument, not the 0 and
                        // 2 that ScrollIntoView uses.
                        var item = new LadScanItem(Enum_ILadScanItem.Unit, net, nx, ny, 1);
                        var x = this.LadScanner.GetX(item);
                        var y = this.LadScanner.GetY(item);
                        this.UI_In.ScrollCenter(x, y);
                    }
                    break;

                case Enum_ProgramType.Stl:
                    {
                        var item = new StlScanItem(Enum_IStlScanItem.Unit, net.StlNet, nx, ny);
                        var x = this.LadScanner.GetX(item);
                        var y = this.LadScanner.GetY(item);
                        this.UI_In.ScrollCenter(x, y);
                    }
                    break;

                case Enum_ProgramType.Fbd:
                    {
                        var item = new FbdScanItem(Enum_IFbdScanItem.Unit, net.FbdNet, nx, ny);
                        var x = this.LadScanner.GetX(item);
                        var y = this.LadScanner.GetY(item);
                        this.UI_In.ScrollCenter(x, y);
                    }
                    break;
            }
        }

        public void ScrollCenterAndSelect(ILadNet net, int nx, int ny)
        {
            // Does nothing if the network has no parent.
            var lad = net?.Parent;
            if (lad == null)
            {
                return;
            }
            if (lad.Sfc != null)
            {
                var contain = lad.Sfc.GetContain(net);
                if (contain != null)
                {
                    lad.Sfc.Select.Enter(contain.X, contain.Y);
                }
            }

            // When MC.GXW3Pro is set, selection and scrolling are handed to it and the method
            // returns. This view's own selection and scroll position stay unchanged.
            if (MC.GXW3Pro != null)
            {
                var glad = MC.GXW3Pro.Lads.FirstOrDefault(_gxwlad => _gxwlad.Lad == net.Parent);
                glad?.SelectOrigin(net, nx, ny);
                GXW3LV.ActivedItem?.SelectIntoView();
                return;
            }

            // Otherwise the cell is entered into this view's selection and then centered.
            // ScrollCenter runs the SFC step a second time, and its GXW3Pro step is skipped
            // because that value is null on this path.
            this.Lad?.Select?.Enter(net, nx, ny);
            this.ScrollCenter(net, nx, ny);
        }

        public void ScrollCenterAndSpot(ILadNet net, int nx, int ny, Enum_LadSpotBoardCore spot, string title, string message)
        {
            // A network without a parent is rejected here, before any selection changes.
            if (net?.Parent == null)
            {
                return;
            }
            this.ScrollCenterAndSelect(net, nx, ny);
            // The spot board core belongs to this view's Lad, not necessarily to net.Parent, and
            // carries the cell, spot kind, title and message.
            var core = new LadSpotBoardCore();
            core.Lad = this.Lad;
            core.Net = net;
            core.X = nx;
            core.Y = ny;
            core.E = spot;
            core.Title = title;
            core.Message = message;

            // When MC.GXW3Pro is set, the core and a new LadSpotBoard go to the active item, which
            // opens them. This view's SpotBoardCore and IsSpotOpened are not touched.
            if (MC.GXW3Pro != null)
            {
                var vbox = new View.Programs.Ladders.SpotBoards.LadSpotBoard();
                GXW3LV.ActivedItem?.SetSpotBoardCore(core);
                GXW3LV.ActivedItem?.SetSpotBoardView(vbox);
                GXW3LV.ActivedItem?.OpenSpot();
                return;
            }
            // The core is assigned before IsSpotOpened is set to true, so the core is already in
            // place when the spot is shown.
            this.SpotBoardCore = core;
            this.IsSpotOpened = true;
        }
    }
}
