/*
 * Handles the project tree's restoring of folder state, its font and colour settings, and its
 * search features. Find starts a project-wide search. SetFindResults turns the results into a
 * grouped tree in UI_FindTree, and FindPrevious and FindNext move the selection between the result
 * nodes of that tree. A one-second dispatcher timer for OnFbkTimer is created each time the
 * control becomes visible and is disposed when it is hidden. The toolbar is built once, on the
 * first time the control is shown.
 */
using Draverio.Common;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.ToolBars;
using Draverio.Common.UI.TreeViews;
using Draverio.Core;
using Draverio.Dock;
using Draverio.View.Mains.Finds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using ComponentResources = Draverio.Common.Properties.Resources;

namespace Draverio.View.Mains.ProjTrees
{
    /// <summary>
    /// ProjTree.xaml 的交互逻辑
    /// </summary>
    public partial class ProjTree : UserControl, IMDockContent, System.ComponentModel.INotifyPropertyChanged
    {
        #region Folder
        /// <summary>
        /// 恢复文件夹状态
        /// </summary>
        public void Cmp_RestoreFolders()
        {
            // Nothing is restored until the path-keyed folder map exists; otherwise the walk
            // starts at the root of the main tree.
            if (cmpsavefolders == null) { return; }
            _CmpRestoreFolders(this.UI_Tree.Core);
        }
        /// <summary>
        /// 恢复文件夹状态
        /// </summary>
        protected void _CmpRestoreFolders(MTreeCore tree)
        {
            // Only a node whose data is an IProjTreeItem wrapping an IProjTreeFolder can be
            // restored, and only when its tree path is a key in cmpsavefolders; the stored folder
            // is then passed to Load on that node's folder.
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem item = (IProjTreeItem)tree.Data;
                if (item.Data is IProjTreeFolder)
                {
                    String path = tree.Path;
                    IProjTreeFolder root = null;
                    IProjTreeFolder itemData = item.Data as IProjTreeFolder;
                    // A node with a null or empty path is skipped before the lookup, so it never
                    // reaches TryGetValue.
                    if (!String.IsNullOrEmpty(path) && cmpsavefolders.TryGetValue(path, out root))
                    {
                        itemData.Load(root);
                    }
                }
            }

            // Children are visited whether or not this node matched, so folders nested inside
            // other folders are restored as well.
            for (int i = 0; i < tree.Children.Count; i++)
            { _CmpRestoreFolders(tree[i]); }
        }
        #endregion

        #region Config
        /// <summary>
        /// 应用配置
        /// </summary>
        public void ApplyConfig()
        {
            FontUnit font = App.FS[Enum_FontUsage.TreeView, Enum_FontStatus.Normal];
            // The same list instance is assigned to both trees below. Entries are added in a fixed
            // sequence starting with a null slot, and any resource lookup that returns null leaves
            // a null brush in its slot through the ?. operator.
            List<Brush> brushList = new List<Brush>();
            brushList.Add(null);
            brushList.Add(font.Foreground);
            brushList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Gradient0]?.Brush);
            brushList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.MouseDown]?.Brush);
            brushList.Add(App.RS[Enum_ColorUsage.ProjTree_Selected, Enum_ColorStatus.Gradient0]?.Brush);
            brushList.Add(App.RS[Enum_ColorUsage.ProjTree_Selected, Enum_ColorStatus.MouseDown]?.Brush);
            brushList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.MouseOver]?.Brush);
            brushList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.MouseDown]?.Brush);

            UI_Tree.Background = App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Background]?.Brush;
            UI_Tree.FontSize = font.FontSize;
            UI_Tree.FontFamily = font.Family;
            UI_Tree.FontStyle = font.Style;
            UI_Tree.FontStretch = font.Stretch;
            UI_Tree.FontWeight = font.Weight;
            UI_Tree.BrushList = brushList;
            // InvalidateVisual makes the tree redraw with the new brushes and font; setting the
            // properties alone may not repaint it.
            UI_Tree.InvalidateVisual();

            // The find tree gets exactly the same background, font and brush list as the main
            // tree, so the two look alike.
            UI_FindTree.Background = App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Background]?.Brush;
            UI_FindTree.FontSize = font.FontSize;
            UI_FindTree.FontFamily = font.Family;
            UI_FindTree.FontStyle = font.Style;
            UI_FindTree.FontStretch = font.Stretch;
            UI_FindTree.FontWeight = font.Weight;
            UI_FindTree.BrushList = brushList;
            UI_FindTree.InvalidateVisual();
        }

        /// <summary>
        /// 提示主题颜色更换
        /// </summary>
        public void NoticeThemeChanged()
        {
            // Only the main tree's route icons are invalidated; the find tree is left as it is.
            UI_Tree.InvalidateRouteIcons();
        }
        #endregion

        #region Find
        /// <summary>
        /// 查找
        /// </summary>
        public void Find()
        {
            // The text is first parsed in ladder format; when that parse reports an error, the
            // search falls back to a plain text match on the same string.
            FindRange range = new FindRange(Enum_FindRange.All);
            FindFormat format = new FindFormat(Enum_FindFormat.Lad, this.FindText);
            if (format.IsError) { format = new FindFormat(Enum_FindFormat.Text, this.FindText); }

            FindTask find = new FindTask(range, format);
            // IsUpdateProTree is set on the task and IsFinding is raised before the task is handed
            // to the project's Find.
            find.IsUpdateProTree = true;
            this.IsFinding = true;
            App.MC.Pro.Find(find);
        }

        /// <summary>
        /// 寻找上一个
        /// </summary>
        public void FindPrevious()
        {
            // With no selection in the find tree, the loop body never runs and nothing happens.
            MTreeCore item = this.UI_FindTree.SelectedItem;
            while (item != null)
            {
                if (item.Parent == null) { break; }
                // Every sibling before this node is searched, nearest first, at each level; the walk
                // then moves up to the parent, and it stops without changing the selection once it
                // reaches the root.
                for (int i = item.ID - 1; i >= 0; i--) { if (_FindLast(item.Parent.Children[i])) { return; } }
                // Only the parent's earlier siblings are tested on the next pass, never the parent
                // itself. For example, if A is the first result under network N, control moves up
                // to N and the previous network is then searched from its end.
                item = item.Parent;
            }
        }

        /// <summary>
        /// 寻找下一个
        /// </summary>
        public void FindNext()
        {
            // item.ID is used as the node's index in its parent's Children. With results A, B and
            // C, selecting A starts the scan at index 1 and selects B.
            MTreeCore item = this.UI_FindTree.SelectedItem;
            while (item != null)
            {
                if (item.Parent == null) { break; }
                // Mirrors FindPrevious: every sibling after this node is searched, nearest first, at
                // each level before moving up to the parent.
                for (int i = item.ID + 1; i < item.Parent.Children.Count(); i++) { if (_FindFirst(item.Parent.Children[i])) { return; } }
                item = item.Parent;
            }
        }

        /// <summary>
        /// 寻找之下第一个
        /// </summary>
        protected bool _FindFirst(MTreeCore tree)
        {
            // Works as a pre-order search: the node itself is tested before its children, and the
            // children are tested in order. The first node whose ProjTreeItem wraps an IFindResult
            // becomes the selection, and true stops every caller.
            if (tree.Data is ProjTreeItem)
            {
                ProjTreeItem citem = (ProjTreeItem)tree.Data;
                if (citem.Data is IFindResult)
                {
                    this.UI_FindTree.SelectedItem = tree;
                    return true;
                }
            }

            for (int i = 0; i < tree.Children.Count(); i++)
            {
                // The recursion stops at the first match, so at most one node is selected per
                // call.
                if (_FindFirst(tree.Children[i])) { return true; }
            }

            return false;
        }

        /// <summary>
        /// 寻找之上第一个
        /// </summary>
        protected bool _FindLast(MTreeCore tree)
        {
            // Children are scanned from last to first, so the deepest-last result in the subtree
            // wins. For a network holding results A, B and C, C is selected.
            if (tree.Data is ProjTreeItem)
            {
                ProjTreeItem citem = (ProjTreeItem)tree.Data;
                if (citem.Data is IFindResult)
                {
                    this.UI_FindTree.SelectedItem = tree;
                    return true;
                }
            }

            for (int i = tree.Children.Count() - 1; i >= 0; i--)
            {
                if (_FindLast(tree.Children[i])) { return true; }
            }

            return false;
        }

        /// <summary>
        /// 设置查找结果
        /// </summary>
        public void SetFindResults(IEnumerable<IFindResult> results)
        {
            // Freezing the tree suspends it while it is cleared and rebuilt. At the end it is set
            // back to this control's IsFreeze value rather than simply unfrozen.
            UI_FindTree.IsFreeze = true;
            UI_FindTree.Core.Clear();

            // All five top-level folders are created on every call, even when no result lands in
            // them.
            ProjTreeItem fe = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Program, ComponentResources.Program);
            MTreeCore tprogram = UI_FindTree.Core.Add(fe);

            ProjTreeItem ff = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.FuncBlock, Draverio.Common.Properties.Resources.FuncBlock);
            MTreeCore tFBK = UI_FindTree.Core.Add(ff);

            ProjTreeItem fg = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.StBlock, Draverio.Common.Properties.Resources.STBlock);
            MTreeCore tST = UI_FindTree.Core.Add(fg);

            ProjTreeItem fo = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Modbus, Draverio.Common.Properties.Resources.Modbus);
            MTreeCore tModbus = UI_FindTree.Core.Add(fo);

            ProjTreeItem fs = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.InstAll, ComponentResources.Instruction);
            MTreeCore tStorage = UI_FindTree.Core.Add(fs);

            // Each dictionary maps an owner object to its node, so that all results from the same
            // program, network, block or Modbus share one parent node instead of getting a
            // duplicate.
            var dictladNode = new Dictionary<ILad, MTreeCore>();
            var dictladnetNode = new Dictionary<ILadNet, MTreeCore>();
            var dictfbkNode = new Dictionary<IFuncBlock, MTreeCore>();
            var dictstNode = new Dictionary<ISt, MTreeCore>();
            var dictmodNode = new Dictionary<IModbus, MTreeCore>();
            var dictsdomodNode = new Dictionary<ISDOModbus, MTreeCore>();

            tprogram.IsExpand = true;
            tFBK.IsExpand = true;
            tST.IsExpand = true;
            tModbus.IsExpand = true;
            tStorage.IsExpand = true;

            foreach (var result in results)
            {
                ILad lad = null;
                ILadNet ladnet = null;
                IFuncBlock fbk = null;
                ISt st = null;
                IModbus mod = null;
                ISDOModbus sdomod = null;

                // The type tests below are independent if statements. If a data object matches
                // more than one of them, the later assignments overwrite the earlier ones.
                if (result.Data is ILadUnit)
                {
                    ladnet = ((ILadUnit)result.Data).Parent;
                    lad = ladnet?.Parent;
                }

                if (result.Data is IStlUnit)
                {
                    // STL and FBD units reach their ladder network through Parent?.LadNet. Hits in
                    // ladder, STL or FBD form within one network are therefore grouped under the
                    // same network node.
                    ladnet = ((IStlUnit)result.Data).Parent?.LadNet;
                    lad = ladnet?.Parent;
                }

                if (result.Data is IFbdUnit)
                {
                    ladnet = ((IFbdUnit)result.Data).Parent?.LadNet;
                    lad = ladnet?.Parent;
                }

                if (result.Data is IFindFuncBlockSegment)
                {
                    fbk = ((IFindFuncBlockSegment)result.Data).Fbk;
                }

                if (result.Data is IFindStSegment)
                {
                    st = ((IFindStSegment)result.Data).St;
                }

                if (result.Data is IModbusItem)
                {
                    mod = ((IModbusItem)result.Data).Parent;
                }

                if (result.Data is ISDOModbusItem)
                {
                    sdomod = ((ISDOModbusItem)result.Data).Parent;
                }


                // The first matching owner decides where the result goes, in this order: ladder
                // network, function block, ST block, Modbus, SDO Modbus, then unit type text. A
                // result that matches none of them is dropped.
                if (lad != null && ladnet != null)
                {
                    MTreeCore lad_tree = null;
                    if (dictladNode.TryGetValue(lad, out lad_tree) == false)
                    {
                        // A program node is created lazily, on the first result that belongs to
                        // it, and it is expanded.
                        ProjTreeItem item_lad = new ProjTreeItem(Enum_ProjTreeItem.Program, Enum_ProjTreeFolder.None, lad);
                        lad_tree = tprogram.Add(item_lad);
                        lad_tree.IsExpand = true;
                        dictladNode.Add(lad, lad_tree);
                    }

                    MTreeCore ladnet_tree = null;
                    // Network nodes are keyed by the network alone, so each network node sits
                    // under the program of the first result seen for that network.
                    if (dictladnetNode.TryGetValue(ladnet, out ladnet_tree) == false)
                    {
                        ProjTreeItem item_ladnet = new ProjTreeItem(Enum_ProjTreeItem.Network, Enum_ProjTreeFolder.None, ladnet);
                        ladnet_tree = lad_tree.Add(item_ladnet);
                        ladnet_tree.IsExpand = true;
                        dictladnetNode.Add(ladnet, ladnet_tree);
                    }

                    ProjTreeItem item_data = new ProjTreeItem(Enum_ProjTreeItem.FindResult, Enum_ProjTreeFolder.None, result);
                    ladnet_tree.Add(item_data);
                }
                else if (fbk != null)
                {
                    MTreeCore fbk_tree = null;
                    if (dictfbkNode.TryGetValue(fbk, out fbk_tree) == false)
                    {
                        ProjTreeItem item_fbk = new ProjTreeItem(Enum_ProjTreeItem.FuncBlock, Enum_ProjTreeFolder.None, fbk);
                        // Function block nodes are not explicitly expanded here, unlike the
                        // program and network nodes.
                        fbk_tree = tFBK.Add(item_fbk);
                        dictfbkNode.Add(fbk, fbk_tree);
                    }

                    ProjTreeItem item_data = new ProjTreeItem(Enum_ProjTreeItem.FindResult, Enum_ProjTreeFolder.None, result);
                    fbk_tree.Add(item_data);
                }
                else if (st != null)
                {
                    MTreeCore st_tree = null;
                    if (dictstNode.TryGetValue(st, out st_tree) == false)
                    {
                        ProjTreeItem item_st = new ProjTreeItem(Enum_ProjTreeItem.StBlock, Enum_ProjTreeFolder.None, st);
                        st_tree = tST.Add(item_st);
                        dictstNode.Add(st, st_tree);
                    }

                    ProjTreeItem item_data = new ProjTreeItem(Enum_ProjTreeItem.FindResult, Enum_ProjTreeFolder.None, result);
                    st_tree.Add(item_data);
                }
                else if (mod != null)
                {
                    MTreeCore modbus_tree = null;
                    if (dictmodNode.TryGetValue(mod, out modbus_tree) == false)
                    {
                        ProjTreeItem item_modbus = new ProjTreeItem(Enum_ProjTreeItem.Modbus, Enum_ProjTreeFolder.None, mod);
                        modbus_tree = tModbus.Add(item_modbus);
                        dictmodNode.Add(mod, modbus_tree);
                    }

                    ProjTreeItem item_data = new ProjTreeItem(Enum_ProjTreeItem.FindResult, Enum_ProjTreeFolder.None, result);
                    modbus_tree.Add(item_data);
                }
                else if (sdomod != null)
                {
                    MTreeCore sdomodbus_tree = null;
                    if (dictsdomodNode.TryGetValue(sdomod, out sdomodbus_tree) == false)
                    {
                        ProjTreeItem item_sdomodbus = new ProjTreeItem(Enum_ProjTreeItem.Modbus_SDO, Enum_ProjTreeFolder.None, sdomod);
                        // SDO Modbus nodes are placed in the same Modbus folder as ordinary Modbus
                        // nodes, but they are tracked in a separate dictionary.
                        sdomodbus_tree = tModbus.Add(item_sdomodbus);
                        dictsdomodNode.Add(sdomod, sdomodbus_tree);
                    }

                    ProjTreeItem item_data = new ProjTreeItem(Enum_ProjTreeItem.FindResult, Enum_ProjTreeFolder.None, result);
                    sdomodbus_tree.Add(item_data);
                }
                else if (result.Data is IUnitTypeTextSegment)
                {
                    // Unit type text results are added directly under the instruction folder, with
                    // no grouping node.
                    ProjTreeItem item_data = new ProjTreeItem(Enum_ProjTreeItem.FindResult, Enum_ProjTreeFolder.None, result);
                    tStorage.Add(item_data);
                }
            }

            UI_FindTree.IsFreeze = IsFreeze;
        }
        #endregion

        #region MProperty
        /// <summary>
        /// 属性设置后触发
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 提示发生改变
        /// </summary>
        protected void IvProp(string name)
        {
            // Raises PropertyChanged with the given property name; when nothing is subscribed, the
            // ?. makes this a no-op.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        #endregion

        #region MEvent
        /// <summary>
        /// 可见性发生改变
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only changes of IsVisible are handled here; every other property change just goes
            // through the base implementation.
            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    // The toolbar and its four commands are built on the first time the control is
                    // shown and are reused after that.
                    if (UI_ToolBar.Tree == null)
                    {
                        MToolBarTree toolbar_tree = new MToolBarTree();
                        var toolbar_item02 = toolbar_tree.AddG();
                        toolbar_item02.AddO().Command = App.MC.GetCommand(Enum_MUICommand.AutoLoc);
                        toolbar_item02.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FocusLoc);
                        toolbar_item02.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SearchPrevious);
                        toolbar_item02.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SearchNext);
                        UI_ToolBar.Tree = toolbar_tree;
                    }

                    // A new one-second timer is created and started on each show. The hide branch
                    // below unhooks it, disposes it and clears the field, so each show is paired
                    // with the following hide.
                    fbktimer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    fbktimer.Interval = System.TimeSpan.FromSeconds(1);
                    fbktimer.Tick += OnFbkTimer;
                    fbktimer.Start();

                }
                else
                {
                    // The handler is detached before the timer is disposed, so OnFbkTimer is not
                    // called on a timer that is being discarded.
                    fbktimer.Tick -= OnFbkTimer;
                    App.MW.DisposeDispatcherTimer(fbktimer);
                    fbktimer = null;
                }
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 绑定上去
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        { }
        /// <summary>
        /// 绑定上去
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

    }
}
